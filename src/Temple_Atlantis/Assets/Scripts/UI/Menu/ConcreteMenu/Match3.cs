// only imported (`using Match3;`) by BonusesUI and PauseTask; no type of it is used
namespace Match3
{
}
