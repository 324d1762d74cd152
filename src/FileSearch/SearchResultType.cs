namespace FileSearch
{
    internal enum SearchResultType
    {
        Folder,
        LibraryFolder
    }
}
