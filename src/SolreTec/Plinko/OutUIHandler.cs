/*
 * Listens for the "OutL_UI" and "OutR_UI" events, each carrying a world position, and plays a hint
 * taken from the matching left or right pool at that position.
 */
using org.ElvoMex.Core;
using UnityEngine;

namespace SolreTec.Plinko
{
    public class OutUIHandler : Binder
    {
        public OutUIPool LeftPool;
        public OutUIPool RightPool;

        protected override void BindOnStart()
        {
            AutoBind<Vector3>("OutL_UI", OnOutL);
            AutoBind<Vector3>("OutR_UI", OnOutR);
        }

        public void OnOutL(Vector3 pos)
        {
            LeftPool.GetItem().Play(pos);
        }

        public void OnOutR(Vector3 pos)
        {
            RightPool.GetItem().Play(pos);
        }
    }
}
