/*
 * Gives a SortingGroup the same height-based order, so every renderer under the object sorts as
 * one unit. It recalculates in every late update and has no one-shot option.
 */
using UnityEngine;
using UnityEngine.Rendering;

[RequireComponent(typeof(SortingGroup))]
public class DepthSortGroupByY : MonoBehaviour
{
    [SerializeField]
    private UnityEngine.Transform sortPivot;
    [SerializeField]
    private int baseSortingOrder;
    [SerializeField]
    float scale = 100f;

    SortingGroup sortingGroup;

    void Awake()
    {
        sortingGroup = GetComponent<SortingGroup>();

        // Without an assigned pivot, the object's own transform is used.
        if (sortPivot == null)
            sortPivot = transform;
    }

    void LateUpdate()
    {
        float pivotY = sortPivot.position.y;

        sortingGroup.sortingOrder =
            baseSortingOrder + Mathf.RoundToInt(-pivotY * scale);
    }
}
