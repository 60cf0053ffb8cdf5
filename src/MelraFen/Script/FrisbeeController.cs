/*
 * Gives the serialized Rigidbody one instant push along direction, scaled by force, when the
 * object starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FrisbeeController : MonoBehaviour {

   
    [SerializeField]
    private Rigidbody m_Rigidbody;
    [SerializeField]
    private float force;
    [SerializeField]
    private Vector3 direction;
    private void Start() {
        Launch();
    }

    private void Launch() {
        // VelocityChange ignores mass, so direction (0,0,1) with force 10 adds 10 units per second
        // along z at once.
        m_Rigidbody.AddForce(direction*force, ForceMode.VelocityChange);
    }
    IEnumerator LaunchIEnumerator() {
        float time = 0.0f;
        while(time<5.0f) {
            m_Rigidbody.AddForce(direction * force);
            time += Time.deltaTime;
            // Resumes next frame, pushing each frame until summed deltaTime reaches five seconds.
            yield return 0;
        }
       
    }
}
