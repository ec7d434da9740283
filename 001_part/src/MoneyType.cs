/*
 * Currency kinds: RMB is 0, then Gold is 1 and Diamond is 2 implicitly.
 */
using UnityEngine;

public enum MoneyType
{
    RMB = 0,
    Gold,
    Diamond
}
