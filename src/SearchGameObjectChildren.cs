/*
 * Finds a child of a root object by Transform.Find name.
 */
using UnityEngine;

public class SearchGameObjectChildren {
    public GameObject FindChild(GameObject pRoot, string pName) {
        return pRoot.transform.Find(pName).gameObject;
    }
}
