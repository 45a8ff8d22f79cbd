/*
 * Contract for components that supply RippleData and are called on ripple creation and
 * destruction.
 */
namespace MaterialUI
{
    public interface IRippleCreator
    {

        void OnCreateRipple();
        void OnDestroyRipple();

        RippleData rippleData { get; }

    }
}
