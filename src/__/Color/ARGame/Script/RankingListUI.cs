using UnityEngine;

public class RankingListUI : MonoBehaviour
{
}
