// only imported (`using Common.Challenge;`) by GameOverGUIScreen; no type of it is used
namespace Common.Challenge
{
}
