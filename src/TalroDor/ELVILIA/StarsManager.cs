/*
 * Displays a star rating by setting each star image's alpha fully on or off, and broadcasts the
 * chosen index to subscribers of a static event.
 */
using UnityEngine;

namespace TalroDor.ELVILIA
{
    public class StarsManager : MonoBehaviour
    {
        public GameObject[] stars;

        public delegate void OnNewratingEventHandler(int index);
        public static event OnNewratingEventHandler onNewratingEvent;

        void Awake()
        {
            for(int i = 0; i < stars.Length; i++)
            {
                SetColorAlpha(stars[i], 0);
            }
        }

        public void OnClicked(int num)
        {
            // Stars 0 through num inclusive light up, and the rest clear; with five stars, num 2
            // lights 0–2 and clears 3 and 4, while a num at or past the array length throws.
            for(int i = 0; i <= num; i++)
            {
                SetColorAlpha(stars[i], 1);
            }

            for(int i = num+1; i < stars.Length; i++)
            {
                SetColorAlpha(stars[i], 0);
            }

            // The event is null when nothing has subscribed.
            if (onNewratingEvent !=null)
            {
                onNewratingEvent(num);
            }
        }

        void SetColorAlpha(GameObject obj, float alpha)
        {
            // Color is a struct, so the edited copy must be assigned back.
            Color color = obj.GetComponent<UnityEngine.UI.Image>().color;
            color.a = alpha;
            obj.GetComponent<UnityEngine.UI.Image>().color = color;
        }
    }
}
