// only imported (`using DbMissions;`) by the Task popups; no type of it is used
namespace DbMissions
{
}
