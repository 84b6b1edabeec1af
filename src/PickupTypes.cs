/// <summary>
/// The kinds of item a snap location can take.
/// </summary>
public enum PickupTypes
{
    HIEROGLYPH_SLAB,
    FILM_ROL
}
