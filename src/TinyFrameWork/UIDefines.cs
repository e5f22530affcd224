/*
 * Shared UI definitions: a bool-returning delegate, interfaces for event registration and window
 * enter/quit animations, and enums for a window's collider, show mode, layer type and ID.
 */
namespace TinyFrameWork
{
    public delegate bool BoolDelegate();

    internal interface IEventListener
    {
        void RegisterEvent();
        void UnRegisterEvent();
    }

    internal interface IWindowAnimation
    {
        /// <summary>
        /// Each animation method takes a callback to run when the animation completes.
        /// </summary>
        void EnterAnimation(EventDelegate.Callback onComplete);
        void QuitAnimation(EventDelegate.Callback onComplete);
        void ResetAnimation();
    }

    public enum UIWindowColliderMode
    {
        None,
        Normal,
        WithBg,
    }

    public enum UIWindowShowMode
    {
        DoNothing,
        HideOther,
        NeedBack,
        NoNeedBack,
    }

    public enum UIWindowType
    {
        Normal,
        Fixed,
        PopUp,
    }

    public enum WindowID
    {
        /// <summary>
        /// The value 0 is reserved as the invalid default, and the later IDs number upward from 1
        /// in order, so inserting an entry renumbers every ID after it.
        /// </summary>
        WindowID_Invaild = 0,
        WindowID_UIMainMenu,
        WindowID_UIBuild,
        WindowID_UIShop,
        WindowID_UISetting,
        WindowID_UIBuildControl,
        WindowID_UIRoomInfo,
        WindowID_UIPeopleInfo,
        WindowID_UIMessageToast,
        WindowID_UIMessage,
        WindowID_UIReport,
        WindowID_UIHint,
        WindowID_UIRate,
        WindowID_UIWelcome,
        WindowID_MessageBox,
    }
}
