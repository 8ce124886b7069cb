/*
 * When the object is clicked while its child Mirror2Script's flag is set, it calls IncMoves on the
 * GameManager and replaces itself with an m1 instance at the same position.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Mi2 : MonoBehaviour
{
    [SerializeField] GameObject m1;

    private Mirror2Script _m2;

    private void Update()
    {
        _m2 = GetComponentInChildren<Mirror2Script>();

        if (Input.GetMouseButtonDown(0) && _m2.flag)
        {
            // The click is converted to world space so the collider can test it with OverlapPoint.
            var position = Camera.main.ScreenToWorldPoint(Input.mousePosition);

            var col = GetComponent<Collider2D>();

            if (col.OverlapPoint(position))
            {
                GameManager.instance.SendMessage("IncMoves");
                Instantiate(m1, transform.position, Quaternion.identity);
                Destroy(gameObject);
            }
        }
    }
}
