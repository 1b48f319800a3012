/*
 * Tells the parent enemy to remove itself once no camera renders this object.
 */
using UnityEngine;

public class EnemyRenderer : MonoBehaviour
{
    public KTEnemy parent;

    private void OnBecameInvisible()
    {
        parent.Remove();
    }
}
