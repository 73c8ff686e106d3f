/*
 * A ball in the game scene that shows the icon of the ball selected in PrefManager and can swap to
 * a type sprite. It ends the game through LevelManager when it enters a trigger tagged Hole or
 * when SpikeExplode is called.
 */
using UnityEngine;

namespace Game
{
    [RequireComponent(typeof(Collider2D))]
    public class Ball : MonoBehaviour
    {
        public const string HOLE_TAG = "Hole";

        /// <summary>
        /// The looks a diamond can turn the ball into, by type id.
        /// </summary>
        [SerializeField] private Sprite[] typeSprites = new Sprite[0];

        SpriteRenderer spriteRenderer;

        public bool consumed { get; private set; }

        void Awake()
        {
            spriteRenderer = GetComponent<SpriteRenderer>();
            spriteRenderer.sprite = ResourceManager.GetBallForId(PrefManager.GetSelectedBall()).icon;
        }

        void OnTriggerEnter2D(Collider2D other)
        {
            // consumed stops a second hole contact from calling GameOver again.
            if (!consumed && other.CompareTag(HOLE_TAG))
            {
                Consume();
            }
        }

        public void SpikeExplode()
        {
            Consume();
        }

        public void TypeTransform(int typeId)
        {
            // typeId indexes typeSprites directly, so it must lie from 0 to length minus 1.
            spriteRenderer.sprite = typeSprites[typeId];
        }

        void Consume()
        {
            consumed = true;
            LevelManager.instance.GameOver();
        }
    }
}
