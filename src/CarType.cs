/// <summary>
/// The fleet of PlayerData, then the names that the story level buttons set.
/// </summary>
public enum CarType
{
    UAZ, KRAZ_Tilt, Kirovets_Timber, KAMAZ_FuelTruck, KRAZ_Loader, MAZ_Timber, Evacuator, KAMAZ_Trailer,
    Zil, Ural, Kraz, Maz
}
