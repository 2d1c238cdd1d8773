/*
 * Moves the hint to a given height while keeping its own x and z, fires the "Play" animator
 * trigger, and deactivates itself through Hide.
 */
using UnityEngine;

namespace SolreTec.Plinko
{
    public class OutUIHint : MonoBehaviour
    {
        private Animator Anima;

        public void Play(Vector3 pos)
        {
            transform.position = new Vector3(transform.position.x, pos.y, transform.position.z);
            Anima = GetComponent<Animator>();
            Anima.SetTrigger("Play");
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
