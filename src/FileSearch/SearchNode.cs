using System.Collections.Generic;
using System.Data;
using System.IO;

using System;
using DravaLia.Common;

namespace FileSearch
{
	/// <summary>
	/// Static fields such as allNodes, nodeCount and the thresholds are not part of a serialized
	/// node.
	/// </summary>
	[Serializable]
	internal class SearchNode
	{
	    internal List<string> SearchPatterns;

	    internal List<SearchNode> Children;

	    /// <summary>
	    /// 0.4 applies to every search in the process, so changing it changes them all.
	    /// </summary>
	    internal static float ScoreThreshold = (float).4;

	    internal static int MaxDepth = 10;

	    internal static bool IncludeHidden = false;

	    internal static float SizeWeight = 1.0F;

	    internal static event EventHandler SearchCompleted
	    {
	        add { }
	        remove { }
	    }

	    internal SearchNode(List<string> searchPatterns)
	    {
	    }

	    internal SearchNode(List<string> searchPatterns, List<DriveInfo> drives)
	    {
	    }

	    /// <summary>
	    /// Only code inside this class can create nodes through this overload.
	    /// </summary>
	    private SearchNode(SearchNode b, string c, string e)
	    {
	    }

	    /// <summary>
	    /// This list is static, so every SearchNode shares it.
	    /// </summary>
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

	    private SearchNode nextNode;

	    private int count;

	    private List<string> excludedPatterns;

	    private List<SearchNode> childNodes;

	    /// <summary>
	    /// This list and nodeCount are static, so they span every search in the process, not one
	    /// tree.
	    /// </summary>
	    private static List<SearchNode> allNodes = new List<SearchNode>();

	    private static int nodeCount = 0;

	    private static EventHandler searchCompletedHandler;

	    public string Name()
	    {
	        return "";
	    }

	    public float Weight()
	    {
	        return 0;
	    }

	    internal static List<DriveInfo> GetDrives()
	    {
	        return null;
	    }

		private int Compare(SearchNode b)
		{
		    return 0;
		}

		private DataTable CreateTable()
		{
		    return null;
		}

	    private int CountFiles()
	    {
	        return 0;
	    }

	    private int CountFolders()
	    {
	        return 0;
	    }

	    internal int Level()
	    {
	        return 0;
	    }

	    private void AddChild(SearchNode b)
	    {
	    }

	    internal static SearchNode FromPath(string b)
	    {
	        return null;
	    }

	    internal void StartSearch()
	    {
	    }

	    internal DataTable GetResultTable()
	    {
	        return null;
	    }

	    internal DataTable BuildTable(float b, float c, int e)
	    {
	        return null;
	    }

	    internal void RaiseSearchCompleted(EventArgs b)
	    {
	    }

	    internal void AddPattern(string b)
	    {
	    }

	    internal void SetLevel(int b)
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
	        return 0;
	    }

	    internal string Path()
	    {
	        return "";
	    }

	    internal SearchNode Parent()
	    {
	        return null;
	    }

	    internal float Ratio()
	    {
	        return 0;
	    }

	    internal DataTable Results()
	    {
	        return null;
	    }

	    internal SearchResultType ResultType()
	    {
	        return default(SearchResultType);
	    }

	    internal void SetResultType(SearchResultType b)
	    {
	    }

	    internal SearchNode NextNode()
	    {
	        return null;
	    }

	    internal void SetNextNode(SearchNode b)
	    {
	    }

	    internal int MaxResults()
	    {
	        return 0;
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
