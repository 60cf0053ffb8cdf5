public enum OfferEventType
{
    Video,
    RateApp,
    Login,
    Invite,
    Gift
}
