/*
 * Keeps a single pool: the first instance claims the static slot, and any later one destroys its
 * own GameObject. On Start every wired collectible is passed to ReturnCollectible.
 */
using UnityEngine;

public class CollectiblePool : MonoBehaviour
{
    private static CollectiblePool instance;
    public static CollectiblePool Instance
    {
        get { return instance; }
    }

    [SerializeField] private Collectible[] m_Collectibles;

    void Awake()
    {
        if (instance == null)
            instance = this;
        else
            Destroy(gameObject);
    }

    void Start()
    {
        for (int i = 0; i < m_Collectibles.Length; i++)
            ReturnCollectible(m_Collectibles[i]);
    }

    // Puts a collectible back in play at a new random position in the arena.
    public void ReturnCollectible(Collectible collectible)
    {
        // Restores full alpha but keeps the colour. It then moves the collectible to a random
        // arena position and re-enables its collider.
        Color color = collectible.CSprite.color;
        color.a = 1;
        collectible.CSprite.color = color;
        collectible.transform.position = GameManager.GetRandomPosition(1f);
        collectible.GetComponent<CircleCollider2D>().enabled = true;
    }
}
