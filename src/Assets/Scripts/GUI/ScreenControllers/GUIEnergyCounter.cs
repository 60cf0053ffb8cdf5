/*
 * Shows current energy over maximum energy as two text meshes that are kept centred side by side.
 * The control refreshes each label when energy or the energy booster level changes, and it
 * publishes its combined width as ControlSize for layout.
 */
using UnityEngine;

public class GUIEnergyCounter : GUIControl, ILayoutCellHandler {

	[SerializeField] private tk2dTextMesh currentValeLabel;
	[SerializeField] private tk2dTextMesh maxValeLabel;
	[SerializeField] private float offset;

	private Transform cachedTransform;
	[Button] public string Button = "DebugPrice";

	private tk2dTextMesh CurrentValeLabel { get {return currentValeLabel;} }
	private tk2dTextMesh MaxValeLabel { get {return maxValeLabel;} }
	public float ControlSize { get; set; }
	public Transform CachedTransform {
		get {
			if(cachedTransform == null)
			{
				cachedTransform = transform;
			}
			return cachedTransform;
		}
	}

	/// <summary>
	/// Set only by RepositionForCell and zero until then, which makes ControlSize zero as well.
	/// </summary>
	float maxLenghtForText;

	public void RepositionForCell (LayoutCellInfo info)
	{
		maxLenghtForText = info.cellRect.width;
	}
	
	private void Awake()
	{
		// Positions the labels from whatever text they hold before OnEnable fills in live values.
		UpdatePositions();
	}

	private void OnEnable()
	{
		UpdateCurrentValue();
		UpdateMaxValue();

		EnergyManager.OnEnergyAmountWasChanged += Handler_EnergyManager_OnEnergyAmountWasChanged;
		// The booster handler runs UpdateMaxValue, so a booster level change refreshes the
		// maximum.
		SingletonMonoBehaviour<BoosterManager>.Instance.GetBoosterByType(BoosterType.Energy).OnLevelChanged += Handler_BoosterShopItem_LevelChanged;
	}

	private void OnDisable()
	{
		EnergyManager.OnEnergyAmountWasChanged -= Handler_EnergyManager_OnEnergyAmountWasChanged;
		SingletonMonoBehaviour<BoosterManager>.Instance.GetBoosterByType(BoosterType.Energy).OnLevelChanged -= Handler_BoosterShopItem_LevelChanged;
	}

	private void Handler_EnergyManager_OnEnergyAmountWasChanged()
	{
		UpdateCurrentValue();
	}
	
	private void Handler_BoosterShopItem_LevelChanged()
	{
		UpdateMaxValue();
	}

	private void UpdateCurrentValue()
	{
		CurrentValeLabel.text = Mathf.FloorToInt(SingletonMonoBehaviour<EnergyManager>.Instance.EnergyAmount).ToString();
		UpdatePositions();
	}
	
	private void UpdateMaxValue()
	{
		// Floors the full amount and prefixes "/", so 100.7 becomes "/100".
		MaxValeLabel.text = MaxValueStringFromValue(Mathf.FloorToInt(SingletonMonoBehaviour<EnergyManager>.Instance.EnergyFullAmount).ToString());
		UpdatePositions();
	}

	private string MaxValueStringFromValue(string maxValue)
	{
		return "/" + maxValue;
	}

	void DebugPrice()
	{
		UpdatePositions();
	}

	private void UpdatePositions()
	{
		float targetLenght = CurrentValeLabel.CurrentMeshBounds.size.x + MaxValeLabel.CurrentMeshBounds.size.x;
		// ControlSize is the smaller of the text width and the cell width.
		ControlSize = maxLenghtForText > targetLenght?targetLenght:maxLenghtForText;

		//only set local position, otherwise you brake tween animations
		CurrentValeLabel.transform.SetLocalPositionX((CurrentValeLabel.CurrentMeshBounds.size.x - targetLenght)*0.5f);
		// Centres the pair on the origin. Example: widths 30 and 20 give a target of 50, so the
		// current label goes to x -10 and the max label to x 15.
		MaxValeLabel.transform.SetLocalPositionX((targetLenght - MaxValeLabel.CurrentMeshBounds.size.x)*0.5f);
	}
}
