/*
 * Animates one athlete sprite in the stadium. Init applies the looks and runs a fixed 1.5-second
 * walk in local space that ends seated. MoveTo walks at Speed in world space and resolves the
 * returned Task when the walk finishes.
 */
namespace Ver2.Ingame.Stadium {
    using System.Collections;
    using UnityEngine;
    using System.Collections.Generic;

    /**
     * <summary>A athlete in stadium view</summary>
     */
    public class StadiumAthlete: MonoBehaviour {
        [SerializeField] public float Speed;
        
        /**
         * <summary>Initialize athlete look.</summary>
         */
        public void Init(Athlete athlete, Vector3 goal) {
            GetComponent<HairMover>().Init(athlete);
            StartCoroutine(RunRoutine(goal));
        }

        /** <summary>Run animation of athletes.</summary> */
        IEnumerator RunRoutine(Vector3 goal) {
            // The sprite is flipped to face a goal that lies left of the start.
            GetComponent<SpriteRenderer>().flipX = goal.x < transform.localPosition.x;
            GetComponent<Animator>().SetBool("Move", true);

            yield return UIAnimations.Ease(transform.localPosition, goal, EasingFunction.Ease.Linear, 1.5f, p => {
                transform.localPosition = p;
            });
            GetComponent<Animator>().SetBool("Move", false);
            GetComponent<Animator>().SetBool("Sit", true);
        }

        public Task<int> MoveTo(Vector2 pos) {
            var task = new Task<int>();
            StartCoroutine(MoveRoutine(pos, task));

            return task;
        }

        IEnumerator MoveRoutine(Vector2 pos, Task<int> task) {
            var now = transform.position;

            var dist = Vector2.Distance(now, pos);
            // Duration scales with distance: for example, 6 units at Speed 3 takes 2 seconds. A
            // zero distance skips the loop and resolves at once.
            var duration = dist / Speed;
            var t = 0f;
            GetComponent<Animator>().SetBool("Move", true);
            GetComponent<SpriteRenderer>().flipX = pos.x < now.x;
            while (t < duration) {
                var p = t / duration;
                transform.position = Vector2.Lerp(now, pos, p);

                yield return null;
                t += Time.deltaTime;
            }
            GetComponent<Animator>().SetBool("Move", false);

            // Resolves with 0, which is the only value it ever carries.
            task.Resolve(0);
        }
    }
}
