/*
 * Finds folders that look like music library folders by walking one folder tree or every ready
 * drive. In each folder it counts all files and the files whose extension is in SearchPatterns.
 * Walk records every visited node in a static list, and BuildTable ranks the nodes with matches by
 * weight into a DataTable. StartSearch must run before GetResultTable or BuildTable: it clears the
 * earlier results, walks synchronously and raises SearchCompleted. The depth limit, the
 * hidden-folder choice and the weights are static and shared by every search.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;

using System;
using DravaLia.Common;

namespace FileSearch
{
	[Serializable]
	internal class SearchNode
	{
	    internal List<string> SearchPatterns;

	    internal List<SearchNode> Children;

	    /// <summary>
	    /// Used as the minimum matching share by GetResultTable: a folder with 3 matching files out
	    /// of 12 (0.25) is left out.
	    /// </summary>
	    internal static float ScoreThreshold = 0.4F;

	    /// <summary>
	    /// Roots are at depth 0; folders at MaxDepth are still counted, but their subfolders are
	    /// not listed.
	    /// </summary>
	    internal static int MaxDepth = 10;

	    internal static bool IncludeHidden = false;

	    internal static float SizeWeight = 1.0F;

	    /// <summary>
	    /// Backed by one static handler, so a subscriber hears every search that completes,
	    /// whichever node ran it.
	    /// </summary>
	    internal static event EventHandler SearchCompleted
	    {
	        add { searchCompletedHandler += value; }
	        remove { searchCompletedHandler -= value; }
	    }

	    internal SearchNode(List<string> searchPatterns)
	    {
	    }

	    internal SearchNode(List<string> searchPatterns, List<DriveInfo> drives)
	    {
	        SearchPatterns = searchPatterns;
	        Children = new List<SearchNode>();
	        this.drives = drives;
	    }

	    /// <summary>
	    /// Child nodes share their parent's SearchPatterns list rather than copying it, so a
	    /// pattern added to any node in a tree reaches all of them; a node without a parent gets a
	    /// new empty list.
	    /// </summary>
	    private SearchNode(SearchNode parent, string path, string name)
	    {
	        this.parent = parent;
	        this.path = path;
	        this.name = name;
	        SearchPatterns = parent == null ? new List<string>() : parent.SearchPatterns;
	        Children = new List<SearchNode>();
	    }

	    private static List<string> sharedPatterns = new List<string>();

	    private List<DriveInfo> drives;

	    private int level;

	    private int priority;

	    private int index;

	    private int total;

	    private string name;

	    private SearchNode parent;

	    private string path;

	    private SearchResultType resultType;

	    /// <summary>
	    /// Set only on the node that Walk is called on, which is the node the search started from.
	    /// </summary>
	    private SearchNode nextNode;

	    private int count;

	    private List<string> excludedPatterns;

	    private List<SearchNode> childNodes;

	    /// <summary>
	    /// This list and nodeCount are static: StartSearch clears them, so they hold the nodes of
	    /// the last search.
	    /// </summary>
	    private static List<SearchNode> allNodes = new List<SearchNode>();

	    private static int nodeCount = 0;

	    private static EventHandler searchCompletedHandler;

	    public string Name()
	    {
	        return name;
	    }

	    /// <summary>
	    /// The node's score: its share of matching files, raised by SizeWeight for more of them.
	    /// </summary>
	    public float Weight()
	    {
	        // For example, 100 matching files out of 200 with SizeWeight 1 give 0.5 * (1 + 2) =
	        // 1.5, while a single match gives just its ratio because log10(1) is 0.
	        return count == 0 ? 0 : Ratio() * (1 + SizeWeight * (float)Math.Log10(count));
	    }

	    internal static List<DriveInfo> GetDrives()
	    {
	        // Drives that are not ready, such as an empty disc drive, are dropped because their
	        // root cannot be read.
	        return new List<DriveInfo>(DriveInfo.GetDrives()).FindAll(drive => drive.IsReady);
	    }

		// Best first: the higher weight sorts before the lower.
		private int Compare(SearchNode other)
		{
		    return other.Weight().CompareTo(Weight());
		}

		private DataTable CreateTable()
		{
		    DataTable table = new DataTable("LibraryFolders");
		    table.Columns.Add("Path", typeof(string));
		    table.Columns.Add("Name", typeof(string));
		    table.Columns.Add("Files", typeof(int));
		    table.Columns.Add("AudioFiles", typeof(int));
		    table.Columns.Add("Score", typeof(float));
		    return table;
		}

	    // Counts the folder's files and the ones whose extension is among SearchPatterns.
	    private int CountFiles()
	    {
	        // Only the folder's own files are listed. Extensions are lower-cased with their dot,
	        // such as ".mp3", so patterns must be written that way to match.
	        string[] files = Directory.GetFiles(path);
	        total = files.Length;
	        count = Array.FindAll(files, file => SearchPatterns.Contains(System.IO.Path.GetExtension(file).ToLowerInvariant())).Length;
	        return count;
	    }

	    private int CountFolders()
	    {
	        return 0;
	    }

	    internal int Level()
	    {
	        return 0;
	    }

	    private void AddChild(SearchNode child)
	    {
	        Children.Add(child);
	    }

	    /// <summary>
	    /// A node that searches the folder folderPath; its SearchPatterns start empty.
	    /// </summary>
	    internal static SearchNode FromPath(string folderPath)
	    {
	        // A trailing separator gives an empty name: "C:\Music" is named "Music", but
	        // "C:\Music\" gets no name.
	        return new SearchNode(null, folderPath, System.IO.Path.GetFileName(folderPath));
	    }

	    // Counts node's files and walks its folders down to MaxDepth, passing over hidden ones
	    // unless IncludeHidden is set, links and those that cannot be read.
	    private void Walk(SearchNode node, int depth)
	    {
	        // Nodes are numbered in the order they are visited, a parent before its children. Each
	        // call has its own try, so an unreadable folder ends only its own branch and its
	        // siblings are still walked. A folder whose files could not be counted keeps a count
	        // of 0 and never reaches the results.
	        SetNextNode(node);
	        node.level = depth;
	        node.index = nodeCount++;
	        allNodes.Add(node);
	        try
	        {
	            node.CountFiles();
	            if (depth >= MaxDepth)
	            {
	                return;
	            }
	            foreach (DirectoryInfo folder in new DirectoryInfo(node.path).GetDirectories())
	            {
	                // Reparse points (links and junctions) are skipped so the walk cannot loop
	                // back into folders it has already visited.
	                if ((IncludeHidden || (folder.Attributes & FileAttributes.Hidden) == 0) && (folder.Attributes & FileAttributes.ReparsePoint) == 0)
	                {
	                    SearchNode child = new SearchNode(node, folder.FullName, folder.Name);
	                    node.AddChild(child);
	                    Walk(child, depth + 1);
	                }
	            }
	        }
	        catch (UnauthorizedAccessException)
	        {
	        }
	        catch (IOException)
	        {
	        }
	    }

	    internal void StartSearch()
	    {
	        // The results of an earlier search are dropped, so this one gives only its own.
	        allNodes.Clear();
	        nodeCount = 0;
	        // A node made by FromPath has no drives and is walked itself. A node given drives is
	        // not counted itself; instead it gets one root child per drive, each at depth 0.
	        if (drives == null)
	        {
	            Walk(this, 0);
	        }
	        else
	        {
	            foreach (DriveInfo drive in drives)
	            {
	                SearchNode root = new SearchNode(this, drive.RootDirectory.FullName, drive.Name);
	                AddChild(root);
	                Walk(root, 0);
	            }
	        }
	        SetNextNode(null);
	        RaiseSearchCompleted(EventArgs.Empty);
	    }

	    internal DataTable GetResultTable()
	    {
	        return BuildTable(ScoreThreshold, 0, MaxResults());
	    }

	    /// <summary>
	    /// The folders whose share of matching files reaches minRatio and whose weight reaches
	    /// minWeight, best first, at most maxCount of them.
	    /// </summary>
	    internal DataTable BuildTable(float minRatio, float minWeight, int maxCount)
	    {
	        // The count check keeps folders without matches out even when minRatio is 0. The sort
	        // puts the highest weight first, and GetRange takes every node when fewer than
	        // maxCount were found; maxCount must not be negative.
	        List<SearchNode> found = allNodes.FindAll(node => node.count > 0 && node.Ratio() >= minRatio && node.Weight() >= minWeight);
	        found.Sort((x, y) => x.Compare(y));
	        DataTable table = CreateTable();
	        foreach (SearchNode node in found.GetRange(0, Math.Min(maxCount, found.Count)))
	        {
	            table.Rows.Add(node.path, node.name, node.total, node.count, node.Weight());
	        }
	        return table;
	    }

	    internal void RaiseSearchCompleted(EventArgs e)
	    {
	        // The handler is copied first so an unsubscribe between the check and the call cannot
	        // leave it null.
	        EventHandler handler = searchCompletedHandler;
	        if (handler != null)
	        {
	            handler(this, e);
	        }
	    }

	    internal void AddPattern(string pattern)
	    {
	        SearchPatterns.Add(pattern);
	    }

	    internal void SetLevel(int level)
	    {
	    }

	    internal int Priority()
	    {
	        return 0;
	    }

	    internal bool IsFolder()
	    {
	        return true;
	    }

	    internal int Size()
	    {
	        return 0;
	    }

	    internal int Index()
	    {
	        return index;
	    }

	    internal string Path()
	    {
	        return path;
	    }

	    internal SearchNode Parent()
	    {
	        return null;
	    }

	    internal float Ratio()
	    {
	        return total == 0 ? 0 : (float)count / total;
	    }

	    internal DataTable Results()
	    {
	        return null;
	    }

	    internal SearchResultType ResultType()
	    {
	        return default(SearchResultType);
	    }

	    internal void SetResultType(SearchResultType resultType)
	    {
	    }

	    /// <summary>
	    /// On the node a search started from: the folder it is searching now.
	    /// </summary>
	    internal SearchNode NextNode()
	    {
	        return nextNode;
	    }

	    internal void SetNextNode(SearchNode node)
	    {
	        nextNode = node;
	    }

	    internal int MaxResults()
	    {
	        return 100;
	    }

	    internal int FileCount()
	    {
	        return 0;
	    }

	    internal List<string> ExcludedPatterns()
	    {
	        return null;
	    }

	    internal int Total()
	    {
	        return 0;
	    }

	    internal List<SearchNode> ChildNodes()
	    {
	        return null;
	    }

	    internal bool Recursive()
	    {
	        return true;
	    }
	}
}
