using UnityEngine;

public class Collectible : MonoBehaviour
{
    public SpriteRenderer CSprite;

    // Eaten: out of play until the pool places it again.
    public void Finalize(Transform eater)
    {
        GetComponent<CircleCollider2D>().enabled = false;
    }
}
