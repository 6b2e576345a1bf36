namespace Banpick
{
    /// <summary>
    /// A ban/pick model that MonteBanPick can search with; it declares no members, users type-test it.
    /// </summary>
    public interface INewNetwork
    {
    }
}
