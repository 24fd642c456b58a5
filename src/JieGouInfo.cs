/*
 * Holds a structural piece's size, goods ID and axis. ColliderMgr turns its BoxCollider back on,
 * and OnDestroy unsubscribes it from ActiveMgr.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;

public class JieGouInfo : MonoBehaviour
{
    public Vector3 size = Vector3.zero;
    public string goodID = string.Empty;
    public string axis;
    private Material mat;
    private Texture tex;

    void Start()
    { }

    void OnDestroy()
    {
        DelegateFunc.ActiveMgr -= ColliderMgr;
    }

    public void ColliderMgr()
    {
        GetComponent<BoxCollider>().enabled = true;
    }
}
