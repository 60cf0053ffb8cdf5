/*
 * A pooled level segment that slides toward negative z while enabled. It moves through its
 * Rigidbody in fixed updates when it has one, and through its Transform in updates otherwise; the
 * handlers are hooked in OnEnable and removed in OnDisable. Its LevelComponents can be rescaled
 * about the chunk's position, and its reported size follows that scale. Pop and Push drive the
 * pool callbacks of the chunk and its children, and destruction is announced through the static
 * OnRemoveChunk event.
 */
using UnityEngine;
using System;

public class Chunk : MonoBehaviour, IPoolCallback
{
	public static event Action<Chunk> OnRemoveChunk;

	public string description{ get; set; }
	public float chunkScaleNonmultiplied { get; set; }

	[SerializeField]
	bool hasRenderBox = true;
	public bool ShouldPlayCollectCoinsVoiceover {
		get{ return shouldPlayCollectCoinsVoiceover; }
	}

	public DecorLocationType Location {
		get { return location; }
	}

	/// <summary>
	/// Gets or sets a value indicating whether this <see cref="Chunk"/> is custom created.
	/// </summary>
	/// <value><c>true</c> if is custom created; otherwise, <c>false</c>.</value>
	public bool IsCustomCreated { get; set; }

	[SerializeField]
	long customMask;
	[SerializeField]
	float chunkSize;
	[SerializeField]
	bool canBeRescaled = true;
	[SerializeField]
	bool useOwnScaleMultiplier = false;
	[SerializeField]
	bool shouldPlayCollectCoinsVoiceover = false;
	[SerializeField]
	float scaleMultiplier = 1f;
	[SerializeField]
	float heightCorrection = 0f;
	public float HeightCorrection{ get { return heightCorrection; } set { heightCorrection = value; } }
	[SerializeField]
	float distanceToPutInPool = 4f;
	[SerializeField]
	DecorLocationType location;
	public long CustomMask {
		get {
			return customMask;
		}
		set {
			customMask = value;
		}
	}
	public float DistanceToPutInPool { get { return distanceToPutInPool; } }
	public bool UseOwnScaleMultiplier{ get { return useOwnScaleMultiplier; } }
	public float ScaleMultiplier{ get { return scaleMultiplier; } }
	/// <summary>
	/// The getter returns the scaled size while the setter stores the raw one: a raw size of 20 at
	/// scale 1.5 reads as 30.
	/// </summary>
	public float ChunkSize {
		get {
			return chunkSize * ChunkScale;
		}
		set {
			chunkSize = value;
		}
	}
	float chunkScale = 1f;

	public float ChunkScale {
		get { return chunkScale; }
		// Ignored when rescaling is off or the change is 0.001 or less. Rescale gets the ratio to
		// the old scale for positions and the new absolute scale for components, so going from 1.5
		// to 3 passes 2 and 3. chunkScale is assigned afterwards so that the ratio uses the old
		// value.
		set {
			if (canBeRescaled && Mathf.Abs(chunkScale - value) > 0.001f) {
				Rescale(value / chunkScale, value);
				chunkScale = value;
			}
		}
	}

	public Transform CachedTransform {
		get {
			if (cachedTransform == null) {
				cachedTransform = transform;
			}

			return cachedTransform;
		}
	}

	/// <summary>
	/// Start and end lie half a scaled size behind and ahead of the transform along z.
	/// </summary>
	public Vector3 StartPosition {
		get {
			return CachedTransform.position + Vector3.back * 0.5f * ChunkSize;
		}
	}

	public Vector3 EndPosition {
		get {
			return CachedTransform.position + Vector3.forward * 0.5f * ChunkSize;
		}
	}

	public Rigidbody  CachedRigidbody {
		get {
			// rigidbodyChecked makes the GetComponent lookup run only once, even when no Rigidbody
			// exists.
			if (!rigidbodyChecked && cachedRigidbody == null) {
				rigidbodyChecked = true;
				cachedRigidbody = this.GetComponent <Rigidbody>();
				if (cachedRigidbody != null) {
					cachedRigidbody.SetDefaultSettings();
				}
			}

			return cachedRigidbody;
		}
	}

	private Transform cachedTransform = null;

	private Rigidbody cachedRigidbody = null;

	private bool rigidbodyChecked = false;

	void OnEnable()
	{
		if (CachedRigidbody != null) {
			GameManager.OnFixedUpdate += FixedUpdatePosition;
		} else {
			GameManager.OnUpdate += UpdatePosition;
		}
		GameLayerController.OnResetGroundHeight += Handler_GameLayerController_OnResetGroundHeight;
	}

	void OnDisable()
	{
		// Both are removed because removing a handler that was never added has no effect.
		GameManager.OnFixedUpdate -= FixedUpdatePosition;
		GameManager.OnUpdate -= UpdatePosition;
		GameLayerController.OnResetGroundHeight -= Handler_GameLayerController_OnResetGroundHeight;
	}

	void OnDestroy(){
		if (OnRemoveChunk != null) {
			OnRemoveChunk (this);
		}
	}

	public void FixedUpdatePosition()
	{
		// Rigidbody chunks move only while the game state is IsRunning; the Transform path below
		// has no such check.
		if (GameStateMachine.Instance.CurrentState == GameState.IsRunning) {
			CachedRigidbody.SmartMovePosition(CachedRigidbody.position - Vector3.forward * GameManager.fixedUpdateDelta);
		}
	}

	public void UpdatePosition()
	{
		CachedTransform.position -= Vector3.forward * GameManager.updateDelta;
	}

	public virtual void OnCreateFromPool()
	{
	}

	public virtual void OnReturnToPool()
	{
	}

	public virtual void OnPop()
	{
	}

	public virtual void OnPush()
	{
		// The true flag includes inactive children. The chunk's own PoolableObjectInfo is skipped,
		// so only nested pooled objects are returned here.
		foreach (LevelComponentBase item in GetComponentsInChildren<LevelComponentBase>(true)) {
			item.IsHidden = false;
		}

		foreach (PoolableObjectInfo info in GetComponentsInChildren<PoolableObjectInfo>(true)) {
			if (info.gameObject != gameObject) {
				info.ReturnToPool();
			}
		}

		// Height transition chunks release one count of AirstrikeDisabledRetainCount when pushed.
		if (GetComponent<HeightTransitionChunkData>() != null) {
			AirStrikeAbility.AirstrikeDisabledRetainCount--;
		}
	}

	public virtual void Push()
	{
		// GetComponentsInChildren also returns the chunk's own components. Children and self
		// therefore get OnReturnToPool first, and then the chunk's own components get OnPush.
		foreach (IPoolCallback item in gameObject.GetComponentsInChildren(typeof(IPoolCallback))) {
			item.OnReturnToPool();
		}

		foreach (IPoolCallback item in gameObject.GetComponents(typeof(IPoolCallback))) {
			item.OnPush();
		}
	}

	public virtual void Pop()
	{
		// Mirrors Push: OnCreateFromPool runs on the whole hierarchy, then OnPop runs on the
		// chunk's own components.
		foreach (IPoolCallback item in(gameObject.GetComponentsInChildren(typeof(IPoolCallback)))) {
			item.OnCreateFromPool();
		}

		foreach (IPoolCallback item in gameObject.GetComponents(typeof(IPoolCallback))) {
			item.OnPop();
		}
	}

	void Handler_GameLayerController_OnResetGroundHeight()
	{
		CachedTransform.SetGlobalPositionY (0f); 
	}

	public void Rescale(float positionScale, float scale)
	{
		Vector3 referencePoint = CachedTransform.position;

		// Every LevelComponent, including inactive ones, takes the absolute scale. Only those with
		// no LevelComponent parent are moved, their offset from the chunk position multiplied by
		// positionScale; nested ones follow their parent.
		var levelComponents = gameObject.GetComponentsInChildren<LevelComponent>(true);

		foreach (var component in levelComponents)
		{
			component.SetScale(scale);

			var parentComponent = component.gameObject.GetComponentOnlyInParent<LevelComponent>();

			if (parentComponent == null)
			{
				Transform componentTransform = component.transform;
				Vector3	  deltaPosition = componentTransform.position - referencePoint;
				component.SetPosition(deltaPosition, referencePoint, positionScale);
			}
		}
	}
}
