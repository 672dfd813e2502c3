/*
 * The states a licence check or a registration can end in; LizenzDialogForm picks its texts,
 * buttons and the e-mail input by this value.
 */
namespace PribeNex
{
    public enum LizenzDialogModus
    {
        KeineLizenz,
        TestlizenzGueltig,
        TestlizenzAbgelaufen,
        FreieLizenzGueltig,
        FreieLizenzAbgelaufen,
        Registriert,
        RegistriertFehler,
        ServerFehler
    }
}
