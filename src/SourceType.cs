/// <summary>
/// Itemdetaildesc.uType of a source row: 2 is a chapter (barrier) the item drops in; 1 is a use
/// entry, not a source.
/// </summary>
public enum SourceType
{
    SourceType_Chapter = 2,
}
