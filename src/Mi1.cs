/*
 * Each frame, when the child Mirror1Script's flag is set and a click lands on this object's
 * BoxCollider2D, counts a move with GameManager, creates m2 at this position and removes this
 * object.
 */
using UnityEngine;

public class Mi1 : MonoBehaviour
{
    [SerializeField]
    GameObject m2;
    Mirror1Script _m1;

    void Update()
    {
        _m1 = GetComponentInChildren<Mirror1Script>();
        
        if(Input.GetMouseButtonDown(0) && _m1.flag){
            Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            BoxCollider2D m1Col = GetComponent<BoxCollider2D>();

            bool hit = m1Col.OverlapPoint(mousePos);
            if(hit) {
                GameManager.instance.SendMessage("IncMoves");
                Instantiate(m2, transform.position, Quaternion.identity);
                Destroy(gameObject);
            }
        }
    }
}
