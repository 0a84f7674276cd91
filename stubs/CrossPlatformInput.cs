// Stand-in for Standard Assets' CrossPlatformInputManager: it reads the same axes as Input.
namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        public static float GetAxis(string name) { return UnityEngine.Input.GetAxis(name); }
    }
}
