namespace BelmeZa
{
    /// <summary>
    /// A playing sound, as returned by the Play methods of AudioManager.
    /// </summary>
    public interface IAudioObject
    {
    }
}
