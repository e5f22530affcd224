namespace TinyFrameWork
{
    /// <summary>
    /// Event channel held by EventDispatcher; nothing posts events through it yet.
    /// </summary>
    public class EventManager
    {
    }
}
