// Stand-in for the engine's UI components (not rebuilt): the state the scripts set and read.
namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Slider : MonoBehaviour
    {
        public float value;
        public float minValue;
        public float maxValue = 1;
    }

    public class Toggle : MonoBehaviour
    {
        public bool isOn = true;
    }
}
