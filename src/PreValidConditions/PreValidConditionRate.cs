using UnityEngine;
using TinyTeam;
using TinyTeam.SB;

/// <summary>
/// Класс предикат, для проверки нужно ли запрашивать отзыв у игрока с точки зрения того,
/// оставил он его уже или нет.
/// </summary>
public class PreValidConditionRate : PreValidCondition
{
    /// <summary>
    /// Passes only while the player has not written a review.
    /// </summary>
    public override bool IsSatisfied ()
    {
        return !RateMeManager.Instance.IsReviewWrited;
    }
}
