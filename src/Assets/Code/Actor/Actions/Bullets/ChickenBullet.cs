/*
 * A bullet variant that gives its child mesh a random uniform scale between minScale and maxScale
 * each time it leaves the pool. It spins the mesh around rotationAxis on every move step, and hit
 * and damage logic stay in the base class.
 */
using UnityEngine;

public class ChickenBullet : Bullet
{
	private Transform meshFilterTransform;
	
	[SerializeField]
	private float minScale;
	[SerializeField]
	private float maxScale;
	[SerializeField]
	private Vector3 rotationAxis = default(Vector3);
	[SerializeField]
	private float rotationSpeed = 1f;

	private Transform MeshFilterTransform
	{
		get
		{
			if(this.meshFilterTransform == null)
			{
				// Looks up the first MeshFilter in the children once and caches its transform.
				this.meshFilterTransform = this.GetComponentInChildren<MeshFilter>().transform;
			}
			
			return this.meshFilterTransform;
		}
	}
	
	public override void OnCreateFromPool()
	{
		base.OnCreateFromPool();
		
		this.ChangeScale();
	}
	
	protected override void Move()
	{
		base.Move();

		// Transform.Rotate takes the angle in degrees, so rotationSpeed is in degrees per second.
		this.MeshFilterTransform.Rotate(this.rotationAxis, this.rotationSpeed*Time.deltaTime);
	}

	private void ChangeScale()
	{
		this.MeshFilterTransform.localScale = Vector3.one * UnityEngine.Random.Range(this.minScale, this.maxScale);
	}
}
