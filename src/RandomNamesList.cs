/*
 * Holds a fixed pool of first names in one public static array, which callers index into; the
 * array is writable, so its entries can be changed at runtime.
 */
using UnityEngine;

public class RandomNamesList
{
    public static string[] names = new string[]
    {
    "Dylan", "Fernando", "Harold", "Myles", "Noel", "Wallace", "Emmitt", "Moshe", "Arlie", "Willis", "Porter", "Gerry", "Caleb", "Elvis", "Nicholas", "Raymond", "Kurt", "Hai", "Bernardo", "Ian", "Stacee", "Dollie", "Delora", "Crista", "Tera", "Kristine", "Pearlene", "Kathe", "Shawanda", "Lorelei", "Sherie", "Nicolasa", "Temeka", "Teresita", "Gabrielle", "Mica", "Marybeth", "Leeanne", "Opal", "Lynna"
    };
}
