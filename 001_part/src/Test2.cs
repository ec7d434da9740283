/*
 * On start, builds and logs one comma-separated string of quoted labels: each building name
 * followed by a level from 1 to 10 and the level suffix.
 */
using UnityEngine;

public class Test2 : MonoBehaviour {

    public static string[] buildingsLevel = new string[]
    {
        "民居","英雄屋","蒸汽","水站",
        "仓库","博物馆","城墙",
        "食品工厂","冶炼工厂","纺织工厂","古文明研究中心","科技中心","任务公告板","市政厅",
        "兵营","银行","招募酒馆","矿场","牧场","伐木场","农场","中餐厅","西餐厅","日料店",
        "蛋糕店","药房","铁匠铺","酒庄","武器店","防具店","鞋店","帽子店","甜品店","装饰"
    };

    // Use this for initialization
    void Start () {

        string text = "";
        for (int i = 0; i < buildingsLevel.Length; i++)
        {
            var temp = buildingsLevel[i];
            for(int j = 1;j < 11; j++)
            {
                // For example, the first name with j = 1 gives "民居1级"; a comma follows every
                // label, including the last.
                string a = "\"" + temp + j + "级" + "\"";
                text = text + a + ",";
            }
        }
        Debug.Log(text);
    }

    // Update is called once per frame
    void Update () {
	
	}
}
