/*
 * Tints the bot's material with a diffuse colour chosen by decor chunk type. Pair is a
 * serializable key/value entry ordered by its key. A subclass of Pair lets the inspector map each
 * DecorLocationType to a colour. On first use that list is built into a dictionary. Assigning
 * DiffuseColorCombination looks up colours for both chunk types and blends them by the
 * combination's Alpha before writing the material colour.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Pair<TKey, TValue> : System.IComparable where TKey : System.IComparable
{
	public TKey key;
	public TValue value;

	public Pair(){}

	public Pair(TKey _key, TValue _value)
	{
		key = _key;
		value = _value;
	}

	/// <summary>
	/// A null argument makes this pair compare as greater; a non-Pair argument throws
	/// ArgumentException.
	/// </summary>
	public int CompareTo (object obj)
	{
		if (obj == null) return 1;
		
		if (obj is Pair<TKey, TValue>)
			return key.CompareTo(((Pair<TKey, TValue>)obj).key);
		else
			throw new System.ArgumentException("Object is not a Pair");
	}
}

public class BotDiffuseComponent : MonoBehaviour
{
	private const string kDeffuseColorPropertyName = "_DiffuseColor";

	[SerializeField] private SkinnedMeshRenderer botMeshRenderer;
	[SerializeField] private DecorTypeToDiffuseColorPair[] locationColors;
	[System.Serializable]
	public class DecorTypeToDiffuseColorPair : Pair<DecorLocationType, Color>{} 
	[SerializeField] private Color jointColor;
	[SerializeField] private Color defaultColor;
	[SerializeField] private float diffuseChangeWidth;
	private DecorChunksBlock decor;
	private DecorChunksBlock Decor { get {
			if (decor == null)
				decor = SingletonMonoBehaviour<GameLayerController>.Instance.decorChunkSpawner.GetChunkBlock("Decor") as DecorChunksBlock;
			return decor;
		}}
	private Material TargetMaterial 
	{ get { return botMeshRenderer.material; } }
	private Dictionary<DecorLocationType, Color> locationTypeToColor;
	/// <summary>
	/// Built on first access; for a duplicate location type the first colour is kept and the later
	/// ones are logged.
	/// </summary>
	private Dictionary<DecorLocationType, Color> LocationTypeToColor 
	{ get {
			if (locationTypeToColor == null)
			{
				locationTypeToColor = new Dictionary<DecorLocationType, Color>();
				foreach (var item in locationColors)
				{
					if (locationTypeToColor.ContainsKey(item.key))
						CustomDebug.LogError("Location type <" + item.key.ToString() + "> has multiple colors" );
					else 
						locationTypeToColor.Add(item.key, item.value);
				}
			}
			return locationTypeToColor;
	}}
	private DecorChunkSpawner decorChunkSpawner;
	private DecorChunkSpawner DecorChunkSpawner { get {
			if (decorChunkSpawner == null)
				decorChunkSpawner = SingletonMonoBehaviour<GameLayerController>.Instance.decorChunkSpawner;
			return decorChunkSpawner;
	} }
	private LerpCombination<DecorChunkType> diffuseColorCombination;
	private LerpCombination<DecorChunkType> DiffuseColorCombination
	{ get {
			return diffuseColorCombination; 
	} set {
			// Setting the combination immediately recolours the material.
			diffuseColorCombination = value;
			SetDiffuseColor(GetColorForDecorType(diffuseColorCombination.ObjectZero), 
			                GetColorForDecorType(diffuseColorCombination.ObjectOne), 
			                diffuseColorCombination.Alpha);
	}}

	private Transform targetTransform;
	private Transform TargetTransform { get {
			if (targetTransform == null)
				targetTransform = SingletonMonoBehaviour<BuddyBotActor>.Instance.RealBotRoot; 
			return targetTransform;
	} }

	void Update ()
	{
	}

	Color GetColorForDecorType(DecorChunkType type)
	{
		DecorLocationType locationType;
		// A mapped location type uses the table, and the dictionary indexer throws if that
		// location has no entry. When the lookup fails, the out value still selects jointColor if
		// it is Joint, and defaultColor otherwise.
		if (type.TryGetLocationType(out locationType))
			return LocationTypeToColor[locationType];

		else
			switch (locationType) {
			case DecorLocationType.Joint:
				return jointColor;
			}
		return defaultColor;
	}

	void SetDiffuseColor(Color color0, Color color1, float alpha)
	{
		// Linear blend: alpha 0 gives color0, 1 gives color1, and 0.25 gives 75% color0 plus 25%
		// color1.
		SetDiffuseColor(color0 * (1 - alpha) + color1 * alpha);
	}

	void SetDiffuseColor(Color color)
	{
		TargetMaterial.SetColor(kDeffuseColorPropertyName, color);
	}
}
