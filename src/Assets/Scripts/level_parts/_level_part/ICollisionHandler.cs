using UnityEngine;

public interface ICollisionHandler
{
	void OnTriggerEntered(Collider my, Collider other);
	void OnTriggerStayed(Collider my, Collider other);
	void OnTriggerExited(Collider my, Collider other);
}
