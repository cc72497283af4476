// Stand-in for NodeCanvas (NodeCanvas.Framework, NodeCanvas.DialogueTrees, ParadoxNotion.Design):
// action tasks, and a dialogue tree that is an ordered list of them. StartDialogue runs the tasks one
// after another on the frame loop: each one's OnExecute, then OnUpdate every frame until it calls EndAction.
using System;
using System.Collections.Generic;
using UnityEngine;
using NodeCanvas.Framework;

namespace ParadoxNotion.Design
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class NameAttribute : Attribute { public NameAttribute(string name) { } }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CategoryAttribute : Attribute { public CategoryAttribute(string category) { } }
}

namespace NodeCanvas.Framework
{
    public abstract class ActionTask
    {
        public bool isRunning { get; private set; }
        protected float elapsedTime { get; private set; }
        protected virtual string info => GetType().Name;

        protected virtual void OnExecute() { }
        protected virtual void OnUpdate() { }
        /// <summary>Called when the action ends, by EndAction or because its tree was stopped.</summary>
        protected virtual void OnStop() { }

        internal abstract void SetOwner(Component owner);

        internal void Execute(Component owner)
        {
            SetOwner(owner);
            elapsedTime = 0;
            isRunning = true;
            OnExecute();
        }

        internal void Tick()
        {
            elapsedTime += Time.deltaTime;
            OnUpdate();
        }

        public void EndAction() => EndAction(true);
        public void EndAction(bool success)
        {
            if (!isRunning) return;
            isRunning = false;
            OnStop();
        }
    }

    /// <summary>agent is the owner's component of type T (or its GameObject), unless it was set.</summary>
    public abstract class ActionTask<T> : ActionTask where T : class
    {
        public T agent { get; set; }

        internal override void SetOwner(Component owner)
        {
            if (agent is UnityEngine.Object o ? o != null : agent != null) return;
            agent = typeof(T) == typeof(GameObject) ? owner.gameObject as T : owner.GetComponent<T>();
        }
    }
}

namespace NodeCanvas.DialogueTrees
{
    public class DialogueTreeController : MonoBehaviour
    {
        /// <summary>The tree: its actions, run in this order.</summary>
        public List<ActionTask> actions = new List<ActionTask>();
        [NonSerialized] int index = -1;
        [NonSerialized] ActionTask current;

        public bool isRunning => current != null;

        public void StartDialogue()
        {
            StopDialogue();
            Next();
        }

        public void StopDialogue()
        {
            var t = current;
            current = null;
            index = -1;
            t?.EndAction(false);
        }

        void Update()
        {
            if (current == null) return;
            current.Tick();
            if (current != null && !current.isRunning) Next();
        }

        void Next()
        {
            while (++index < actions.Count)
            {
                if (actions[index] == null) continue;
                current = actions[index];
                current.Execute(this);
                if (current == null || current.isRunning) return;
            }
            current = null;
            index = -1;
        }
    }
}
