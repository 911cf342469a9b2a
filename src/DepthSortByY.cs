/*
 * Sets the sprite's sorting order from the pivot's world height in each late update, so lower
 * objects draw in front. With oneTime set, it does this once and then disables itself.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class DepthSortByY : MonoBehaviour
{
    [SerializeField]
    private UnityEngine.Transform sortPivot;
    [SerializeField]
    private int baseSortingOrder;
    [SerializeField]
    float scale = 100f;
    [SerializeField]
    private bool oneTime = false;

    Renderer spriteRenderer;

    void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();

        if (sortPivot == null)
            sortPivot = transform;
    }

    void LateUpdate()
    {
        float pivotY = sortPivot.position.y;

        // For example, pivot y 2.3 with scale 100 and base 0 gives order -230, while y -1 gives
        // 100 and draws above it.
        spriteRenderer.sortingOrder = baseSortingOrder + Mathf.RoundToInt(-pivotY * scale);

        if (oneTime)
        {
            this.enabled = false;
        }
    }
}
