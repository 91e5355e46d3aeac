namespace EfSystemDB
{
    // Categories of the element catalogue; the names are the inventory categories and localisation keys.
    public enum SystemTypeDB
    {
        None,
        Aluvision,
        Counter,
        Deko,
        Exponat,
        Grafik,
        Mobiliar,
        Penguin,
        Popup
    }

    public enum SystemSubTypeDB
    {
        AV_HL,
        Accessoires,
        BannerBow,
        Konkav,
        Media,
        Menschen,
        Panel_Gerade,
        Panel_Rund,
        Pflanzen,
        Raumtrenner,
        Spezial,
        Standard,
        Theken
    }
}
