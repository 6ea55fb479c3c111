// Stand-in for the Spine runtime (Spine, Spine.Unity): a small working replacement with no
// skeleton data. Every animation is a blank placeholder lasting 1 s; "attack" carries one event
// "attack" at 0.5 s; Complete fires at the end (at each loop's end when looping). It is not Spine.
using UnityEngine;

namespace Spine
{
    public class Event
    {
        readonly string name;
        public Event(string name) { this.name = name; }
        public override string ToString() { return name; }
    }

    public class Skeleton
    {
        public bool flipX;
        public float r = 1f, g = 1f, b = 1f;
    }

    public class AnimationState
    {
        public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);
        public delegate void EventDelegate(AnimationState state, int trackIndex, Spine.Event e);
        public event CompleteDelegate Complete;
        public event EventDelegate Event;

        const float Length = 1f, EventTime = 0.5f;
        internal string current;
        bool loop, ended;
        float time;
        int loops;

        public void SetAnimation(int trackIndex, string animationName, bool loop)
        {
            current = animationName;
            this.loop = loop;
            time = 0f;
            loops = 0;
            ended = false;
        }

        internal void Update(float dt)
        {
            if (current == null || ended || dt <= 0f) return;
            string playing = current;
            float before = time;
            time += dt;
            if (playing == "attack" && before < EventTime && time >= EventTime) Event?.Invoke(this, 0, new Spine.Event("attack"));
            if (current != playing || time < Length) return;
            loops++;
            if (loop) time -= Length; else ended = true;
            Complete?.Invoke(this, 0, loops);
        }

        public override string ToString() { return current; }
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        readonly AnimationState animationState = new AnimationState();
        readonly Skeleton skel = new Skeleton();
        public float timeScale = 1f;

        public AnimationState state { get { return animationState; } }
        public Skeleton skeleton { get { return skel; } }
        public string AnimationName { get { return animationState.current; } }

        void Update() { animationState.Update(Time.deltaTime * timeScale); }
    }
}
