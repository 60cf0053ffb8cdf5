/*
 * Lays out one pooled letter per character of DailyBonusManager's current word inside a cell
 * rectangle and marks collected letters as opened. Initialize stores the rectangle, offsets and
 * spacing, then rebuilds in order: it returns old letters to the pool, clones new ones, then
 * positions, scales and refreshes them. While enabled, each collected-character event refreshes
 * only the opened flags.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GUIRenderLettersControl : MonoBehaviour {
  
  const int zOffset = -70;
  
  [SerializeField] GameObject letterPrefab;
  List<RenderLetter> renderLetters = new List<RenderLetter>();
  
  Rect cellRect;
  Offsets lettersOffsets;
  float distance;
  
  void OnEnable() {
    DailyBonusManager.CharacterCollectedEvent += UpdateCollectedCharacter;
  }
  
  void OnDisable() {
    DailyBonusManager.CharacterCollectedEvent -= UpdateCollectedCharacter;
  }
  
  public void Initialize(Rect srcRect, Offsets wordOffsets, float distanceBetweenLetters = float.MinValue) {
    cellRect = srcRect;
    lettersOffsets = wordOffsets;
    // Spacing is a fraction of the letter size: 0.2 leaves a gap of one fifth of a letter's
    // height.
    distance = distanceBetweenLetters;
    RecreateLetters();
  }
  
  void RecreateLetters() {
    CreateCharacters();
    CalculatePosition();
    UpdateCollectedCharacter();
  }
  
  void CreateCharacters() {
    RemoveCharacters();   
    
    string bonusString = SingletonMonoBehaviour<DailyBonusManager>.Instance.CurrentWord;
    for (int i = 0; i < bonusString.Length; i++) {
      GameObject letterPrefabClone = ObjectPoolHelper.Clone(letterPrefab, false, null);
      letterPrefabClone.transform.parent = transform;
      letterPrefabClone.name = i.ToString() + bonusString[i];
      RenderLetter letter = letterPrefabClone.GetComponent<RenderLetter>();
      letter.AttachedCharacter = bonusString[i];
      // Appending keeps letter i matched to character i, which the layout and the opened flags
      // rely on.
      renderLetters.Insert(renderLetters.Count, letter);
      var anim = letter.rootNode.GetComponent<Animation>();
      // Gives each letter its own animation speed between 0.5 and 1.
      anim[anim.clip.name].speed = UnityEngine.Random.Range(0.5f, 1f);
    }
  }
  
  void RemoveCharacters() {
    foreach (var letter in renderLetters) {
      ObjectPoolHelper.ReturnToPool(letter.gameObject);
    }
    renderLetters.Clear();
  }
  
  /// <summary>
  /// Cell 400 by 100, offsets 10 each, spacing 0.2, 5 letters: height 80, step 96, word 464, scale
  /// 380 / 464 ≈ 0.82, left offset ≈ 42.8, letters ≈ 65.5 in size. Clamp01 never enlarges the word.
  /// </summary>
  void CalculatePosition() {
    int lettersCount = renderLetters.Count;
    float cellHeghtWithOffsets = cellRect.height - (lettersOffsets.top + lettersOffsets.bottom);
    float distanceBetweenLetters = (1f + distance) * cellHeghtWithOffsets;
    float wordSize = distanceBetweenLetters * (lettersCount - 1) + cellHeghtWithOffsets;
    float scaleFactor = Mathf.Clamp01((cellRect.width - (lettersOffsets.left + lettersOffsets.right)) / wordSize);
    // Centers the span from the first to the last letter position within the full cell width; the
    // left and right offsets only affect the scale.
    float leftOffset = (cellRect.width - (wordSize - cellHeghtWithOffsets) * scaleFactor) / 2f;
    
    for (int i = 0; i < renderLetters.Count; i++)
    {
      renderLetters[i].transform.localPosition = new Vector3(leftOffset + distanceBetweenLetters * scaleFactor * i, 0f, zOffset);
      renderLetters[i].transform.localScale = new Vector3(cellHeghtWithOffsets * scaleFactor, cellHeghtWithOffsets * scaleFactor, cellHeghtWithOffsets * scaleFactor);
    }
  }
  
  void UpdateCollectedCharacter() {
    // The first N letters are opened, where N is the collected word's length.
    int collectedCharactersCount = SingletonMonoBehaviour<DailyBonusManager>.Instance.CollectedWord.Length;
    for (int i = 0; i <renderLetters.Count; i++) {
      renderLetters[i].Opened = i < collectedCharactersCount;
    }
  }
}
