// Stands in for Unity Standard Assets' CrossPlatformInput: its axes are the engine's Input axes.
namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        public static float GetAxis(string name)
        {
            return UnityEngine.Input.GetAxis(name);
        }
    }
}
