/*
 * Cycles the Image's sprite through Images, changing every TimeToChange seconds and wrapping to
 * the first. Start presets the timer, so the first sprite shows on the first frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuChange : MonoBehaviour
{
    Image BackgroundImage;

    public Sprite[] Images;

    [SerializeField] float TimeToChange = 1;

    float timeSinceChange; int index;

    void Start()
    {
        BackgroundImage = GetComponent<Image>();
        timeSinceChange = TimeToChange;
    }

    void Update()
    {
        if (timeSinceChange >= TimeToChange)
        {

            BackgroundImage.sprite = Images[index];

            index++;
            if(index >= Images.Length)
            {
                index = 0;
            }

            timeSinceChange = 0;
        }

        timeSinceChange += Time.deltaTime;
    }
}
