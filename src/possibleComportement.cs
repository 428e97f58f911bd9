/*
 * Three behaviour options: Rectiligne, SuiviAleatoire and SuiviDuHeros.
 */
using UnityEngine;

public enum possibleComportement
{
    Rectiligne,
    SuiviAleatoire,
    SuiviDuHeros
}
