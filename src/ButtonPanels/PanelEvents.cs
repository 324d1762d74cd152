namespace PanelEvents
{
    /// <summary>
    /// A panel asks its owner to act: name says what, band and level say on which band and how
    /// much, where that applies.
    /// </summary>
    internal delegate void ActionRequestedHandler(object sender, string name, int band, float level);
}
