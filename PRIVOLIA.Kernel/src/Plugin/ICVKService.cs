namespace PRIVOLIA.Kernel.Plugin
{
    /// <summary>
    /// Marker of service interfaces: a plugin provides every interface it implements that derives
    /// from this one.
    /// </summary>
    public interface ICVKService
    {
    }
}
