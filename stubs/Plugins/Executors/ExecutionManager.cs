// Stand-in for the Executors library: tasks run on worker threads, their handlers on the main thread (Engine.Post).
using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

namespace Executors
{
    public interface ICallable<T> { T Call(); }

    public interface ICallableHandler<T>
    {
        void SuccessCallback(T result);
        void FailCallback();
    }

    public class ExecutionManager
    {
        static readonly ExecutionManager instance_ = new ExecutionManager();
        readonly HashSet<object> pending_ = new HashSet<object>();

        public static ExecutionManager GetInstance() { return instance_; }

        public void Init() { }

        public void Clear() { lock (pending_) pending_.Clear(); }

        public bool HasTask() { lock (pending_) return pending_.Count > 0; }

        public void SubmitAndManage<T>(ICallable<T> callable, ICallableHandler<T> handler)
        {
            object task = new object();
            lock (pending_) pending_.Add(task);
            Engine.BeginWork();
            new Thread(() =>
            {
                bool ok = false;
                T result = default(T);
                try { result = callable.Call(); ok = true; }
                catch (Exception e) { Debug.Log("[Executors] task failed: " + e.Message); }
                Engine.Post(() =>
                {
                    lock (pending_) if (!pending_.Remove(task)) return;
                    if (ok) handler.SuccessCallback(result); else handler.FailCallback();
                });
                Engine.EndWork();
            }) { IsBackground = true }.Start();
        }
    }
}
