// Stand-in for the Unity engine's 2D physics, animator and sprites, plain: bodies move by their
// velocity and gravity, colliders overlap as boxes around their object's position, and there is
// no collision response.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Impulse
    }

    // A body of mass 1.
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            velocity += force;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        // The box the collider takes up, whatever its shape.
        public Vector2 size = new Vector2(1, 1);
    }

    public class BoxCollider2D : Collider2D
    {
    }

    public class CircleCollider2D : Collider2D
    {
    }

    public class CompositeCollider2D : Collider2D
    {
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public static class Physics2D
    {
        internal static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        // Moves the bodies, then sends the enter messages of new overlaps and the exit messages of
        // trigger overlaps that ended.
        internal static void Step()
        {
            foreach (Rigidbody2D body in Engine.Active<Rigidbody2D>())
            {
                body.velocity.y -= 9.81f * body.gravityScale * Time.deltaTime;
                body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
            }

            List<Collider2D> colliders = Engine.Active<Collider2D>().FindAll(c => c.enabled);
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    (Collider2D a, Collider2D b) pair = (colliders[i], colliders[j]);
                    if (Overlap(pair.a, pair.b))
                    {
                        now.Add(pair);
                        if (!touching.Contains(pair))
                        {
                            Enter(pair.a, pair.b);
                        }
                    }
                }
            }

            foreach ((Collider2D a, Collider2D b) in touching)
            {
                if (!now.Contains((a, b)) && (a.isTrigger || b.isTrigger) && a && b)
                {
                    Engine.SendMessage(a.gameObject, "OnTriggerExit2D", b);
                    Engine.SendMessage(b.gameObject, "OnTriggerExit2D", a);
                }
            }
            touching = now;
        }

        static bool Overlap(Collider2D a, Collider2D b)
        {
            Vector3 apart = a.transform.position - b.transform.position;
            return Math.Abs(apart.x) * 2 < a.size.x + b.size.x && Math.Abs(apart.y) * 2 < a.size.y + b.size.y;
        }

        static void Enter(Collider2D a, Collider2D b)
        {
            if (a.isTrigger || b.isTrigger)
            {
                Engine.SendMessage(a.gameObject, "OnTriggerEnter2D", b);
                Engine.SendMessage(b.gameObject, "OnTriggerEnter2D", a);
            }
            else
            {
                Engine.SendMessage(a.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
                Engine.SendMessage(b.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject });
            }
        }
    }

    // Plays no animation: a trigger fires the animation event that the scene attached to it.
    public class Animator : Component
    {
        public readonly Dictionary<string, string> events = new Dictionary<string, string>();

        public void SetTrigger(string name)
        {
            if (events.TryGetValue(name, out string method))
            {
                Engine.SendMessage(gameObject, method);
            }
        }
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }
}
