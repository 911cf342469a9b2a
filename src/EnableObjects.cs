/*
 * On any 2D trigger entry, hides one object and shows another, skipping unset references; the
 * collider is not filtered by tag.
 */
using UnityEngine;

public class EnableObjects : MonoBehaviour
{

    public GameObject oldText;
    public GameObject newText;

    private void OnTriggerEnter2D(Collider2D collision)
    {

        if (collision != null)
        {
            if (oldText != null)
            {
                oldText.SetActive(false);
            }

            if (newText != null)
            {
                newText.SetActive(true);
            }
        }
    }
}
