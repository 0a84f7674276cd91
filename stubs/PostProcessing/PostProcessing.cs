// Stand-in for the post-processing stack: the profile, its models and the behaviour that the
// camera carries. The settings are structs of fields, written back through copies as in the stack.
namespace UnityEngine.PostProcessing
{
    public class PostProcessingProfile : Object
    {
        public DepthOfFieldModel depthOfField = new DepthOfFieldModel();
        public ColorGradingModel colorGrading = new ColorGradingModel();
        public BloomModel bloom = new BloomModel();
    }

    public class DepthOfFieldModel
    {
        public struct Settings
        {
            public float focusDistance, aperture;
        }

        public Settings settings { get; set; }
    }

    public class ColorGradingModel
    {
        public struct BasicSettings
        {
            public float postExposure;
        }

        public struct Settings
        {
            public BasicSettings basic;
        }

        public Settings settings { get; set; }
    }

    public class BloomModel
    {
        public struct BloomSettings
        {
            public float threshold;
        }

        public struct Settings
        {
            public BloomSettings bloom;
        }

        public Settings settings { get; set; }
    }

    public class PostProcessingBehaviour : MonoBehaviour
    {
        public PostProcessingProfile profile;
    }

    public static class GraphicsUtils
    {
        public static void Destroy(Object obj) { Object.Destroy(obj); }
    }
}
