// Stand-in for Unity UI (UnityEngine.UI): the state of graphics, images, buttons and canvas groups. Nothing is drawn.
namespace UnityEngine.UI
{
    /// <summary>
    /// A UI element tinted by one colour and laid out by its RectTransform.
    /// </summary>
    public class Graphic : Behaviour
    {
        public Color color = Color.white;

        public RectTransform rectTransform
        {
            get { return (RectTransform)transform; }
        }
    }

    /// <summary>
    /// A UI graphic that shows a sprite, filled up to fillAmount.
    /// </summary>
    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    /// <summary>
    /// A UI button; only whether it takes clicks.
    /// </summary>
    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    /// <summary>
    /// The opacity shared by a UI object and its children.
    /// </summary>
    public class CanvasGroup : Component
    {
        public float alpha = 1f;
    }
}
