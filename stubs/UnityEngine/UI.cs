/*
 * Stand-in for Unity's UI package (UnityEngine.UI): Text, Image and Button hold their values and
 * draw nothing. There is no event system or raycaster, so a host presses a button by invoking its
 * onClick. There are no layouts, canvases or other widgets.
 */
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
        public float fillAmount = 1f;
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();

        // The image on the button's own object.
        public Image image
        {
            get { return GetComponent<Image>(); }
        }
    }
}
