/*
 * Item categories, each pinned to an explicit value from 0 to 12, so reordering members keeps
 * their numbers.
 */
using UnityEngine;

public enum ITEMTYPE
{
    GOLDCOIN = 0,
    EQUIP = 1,
    SHANGPIN = 2,
    JIANDINGPIN = 3,
    YUANLIAO = 4,
    QUESTITEM = 5,
    TICKET = 6,
    ITEM = 7,
    SHOUCANGPIN = 8,
    BOX = 9,
    SUIPIAN = 10,
    LIHE = 11,      //礼盒
    JIAGONGPIN = 12,
}
