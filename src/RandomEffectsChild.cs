/*
 * On wake, activates one child picked at random; the object needs at least one child.
 */
using System;
using UnityEngine;

public class RandomEffectsChild : MonoBehaviour
{
    Transform trans;

    private void Awake()
    {
        trans = transform;

        int j = UnityEngine.Random.Range(0, trans.childCount);
        trans.GetChild(j).gameObject.SetActive(true);
    }
}
