public enum OfferState
{
    Proposal,
    Timer,
    Win,
    Buy,
    CanBuy,
    Literal
}
