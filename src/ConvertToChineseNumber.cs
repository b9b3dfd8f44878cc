/*
 * Rewrites every run of digits in a string as Chinese numerals. ConvertToChinese finds each run
 * with a regex and hands it to NumToChinese, which parses it as a decimal and builds the text
 * digit by digit from the right, adding place units within each group of four and a section unit
 * per group. Leading zeros vanish in parsing, so "007" yields "柒" and "0" yields "零".
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
public class ConvertToChineseNumber
{
    // 将字符串中的数字替换为大写
    public static string ConvertToChinese(string input)
    {
        string pattern = @"\d+";

        string result = Regex.Replace(input, pattern, match =>
        {
            return NumToChinese(match.Value);
        });

        return result;
    }

    private static string NumToChinese(string input)
    {

        string[] Line = new string[]
        {"零", "壹", "贰", "叁", "肆","伍", "陆", "柒", "捌", "玖"};
        // Units repeat every four digits; each nonzero group of four takes a section unit such as 万 or 亿.
        string[] unit = new string[] { "", "拾", "百", "千" };
        string[] sectionUnit = new string[] { "", "万", "亿", "万亿", "亿亿" };
        string[] underUnit = new string[] { "角", "分" };
        string strIntger = "";
        string strDemial = "";
        string big = "";
        bool flag = false;

        // A digit run too large for decimal makes Parse throw an OverflowException, which
        // propagates out of ConvertToChinese.
        decimal number = decimal.Parse(input.ToString()); //输入的数字

        if (number == 0)   //等于0显示零
        {
            return Line[0];
        }
        if (number < 0)
        {
            big += "负";
            number = -number;
        }
        long intGer = (long)number;  //获取整数位
        decimal demial = number - intGer;  //获取小数数位

        if (demial > 0)  //判断小数位是否为 0
        {
            flag = true;
        }

        //整数位大于零
        if (intGer > 0)
        {
            int n;
            int index = 0;
            // zeroFlag starts true so trailing zeros print nothing, e.g. 100 becomes "壹百"; after
            // that it collapses each run of zeros into a single 零.
            bool zeroFlag = true;
            while (intGer > 0)
            {
                // At each four-digit boundary a section unit is prepended only if that whole group
                // is nonzero, so 100000000 gets 亿 without a stray 万.
                if (index > 0 && index % 4 == 0 && intGer % 10000 != 0)
                {
                    if (!zeroFlag && intGer % 10 == 0)
                    {
                        big = Line[0] + big;
                        zeroFlag = true;
                    }
                    big = sectionUnit[index / 4] + big;
                }
                n = (int)(intGer % 10);
                if (n == 0)
                {
                    if (!zeroFlag)
                    {
                        big = Line[n] + big;
                    }
                    zeroFlag = true;
                }
                else
                {
                    // Worked example 10203: 叁, then 零叁, 贰百零叁, 零贰百零叁, and at index 4 the remaining
                    // 1 adds 万 and 壹, giving 壹万零贰百零叁.
                    big = Line[n] + unit[index % 4] + big;
                    zeroFlag = false;
                }
                index++;
                intGer /= 10;
            }
            big += strIntger;
        }
        //不为零判断小数
        if (flag)
        {
            //小数部分最多为两位数 且保留数字
            int m;
            decimal ten = new decimal(0.1);
            for (int i = 0; i < 2; i++)
            {
                m = (int)(demial / ten);
                if (m > 0)
                {
                    big = big + Line[m] + underUnit[i];
                }
                demial %= ten;
                ten /= 10;
            }
            if(string.IsNullOrEmpty(big))
            {
                big = Line[0] + strDemial;
            }
            else
            {
                big += strDemial;
            }
        }
        else
        {
            if (string.IsNullOrEmpty(big))
            {
                big = Line[0] + strIntger;
            }
        }

        return big;
    }
}
