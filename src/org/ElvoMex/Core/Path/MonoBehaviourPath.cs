using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace org.ElvoMex.Core.Path
{
    /// <summary>
    /// A component that runs paths on Update: its Path, and those made by CreateNewPath. Each
    /// advances once a frame, and finished ones are dropped.
    /// </summary>
    public class MonoBehaviourPath : MonoBehaviour
    {
        private readonly List<CPath> _paths = new List<CPath>();

        /// <summary>
        /// Assigning a path starts it in place of the old one; null stops updating it.
        /// </summary>
        public CPath Path { get; set; }

        protected CPath CreateNewPath(bool loop = false)
        {
            var path = new CPath { Loop = loop };
            _paths.Add(path);
            return path;
        }

        protected void UpdatePaths(float deltaTime)
        {
            var running = _paths.ToList();
            if (Path != null && !running.Contains(Path)) running.Add(Path);
            foreach (var path in running) path.DoUpdate(deltaTime);
            _paths.RemoveAll(p => !p.IsPlaying);
        }

        protected virtual void Update() => UpdatePaths(Time.deltaTime);
    }
}
