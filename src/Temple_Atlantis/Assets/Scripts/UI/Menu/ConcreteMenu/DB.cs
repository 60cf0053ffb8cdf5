// only imported (`using DB;`) by BonusesUI; no type of it is used
namespace DB
{
}
