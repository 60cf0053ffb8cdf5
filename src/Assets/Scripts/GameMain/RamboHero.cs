// only imported (`using RamboHero;`) by PreGameUI, PreGameChallgeReplayUI and the PhotoWall UIs; no type of it is used
namespace RamboHero
{
}
