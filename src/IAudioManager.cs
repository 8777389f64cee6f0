namespace BelmeZa
{
    /// <summary>
    /// Implemented by AudioManager.
    /// </summary>
    public interface IAudioManager
    {
    }
}
