/*
 * Four-function calculator panel that builds an expression from button presses and evaluates it
 * with operator precedence. MakeSureOperation routes each CalculateButtonValue to a handler. The
 * handlers keep inputText as the whole shown expression and input as the number being typed, with
 * flags that block a second point, consecutive operators and operators with nothing to act on.
 * Evaluation splits the text into tokens, reorders them to postfix and folds them on a value
 * stack. Sumit hands the value to the callback given in Init and closes the panel. After "=", a
 * digit starts over while an operator continues from the result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
public class CalculatorView : UIBase
{
    public Image baseImage;
    public Button clear;
    public Button backSpace;
    public Text inputText;
    public Text resultText;
    public Button close;
    /// <summary>
    /// After "=", the expression shrinks to FONT_SCALESIZE and the result is shown at
    /// FONT_NORMALSIZE; InitCalculator puts both back to normal.
    /// </summary>
    private const int FONT_NORMALSIZE = 42;
    private const int FONT_SCALESIZE = 36;
    /// <summary>
    /// The last evaluated value; operators pressed after "=" and Sumit reuse it.
    /// </summary>
    private double result;
    /// <summary>
    /// Only the number after the last operator; PushPoint uses it to decide on a leading "0." and
    /// BackSpace rebuilds it.
    /// </summary>
    private string input = "";
    private Action<double> resultCallBack;

    private bool pressedResult;
    private bool usedPoint;//能明确表示是否使用过小数点
    private bool isPressedOperator;//能明确表示是否连续点击运算符
    private bool successive;//能明确表示点击运算符后，再次在最左边的点击运算符
    /// <summary>
    /// IsMatch finds a match anywhere in the string, so tokens such as "-5" or "1E+20" count as
    /// values because they contain digits.
    /// </summary>
    Regex operatorCharRe = new Regex(@"[+\-×÷]");
    Regex valueRe = new Regex(@"[.0-9]");
    /// <summary>
    /// While true, operators and "=" are ignored.
    /// </summary>
    private bool isEmpty = true;

    /// <summary>
    /// 初始化调用
    /// </summary>
    /// <param name="callback"></param>
    public void Init(Action<double> callback, bool useMask = true)
    {
        resultCallBack = callback;
        baseImage.raycastTarget = useMask;
        InitCalculator();
    }

    /// <summary>
    /// Every key of every button goes through this switch; only sumit passes a value back, while
    /// close just closes the panel.
    /// </summary>
    public void MakeSureOperation(CalculateButtonValue value)
    {
        switch (value)
        {
            case CalculateButtonValue.num_0:
                PushStr("0");
                break;
            case CalculateButtonValue.num_1:
                PushStr("1");
                break;
            case CalculateButtonValue.num_2:
                PushStr("2");
                break;
            case CalculateButtonValue.num_3:
                PushStr("3");
                break;
            case CalculateButtonValue.num_4:
                PushStr("4");
                break;
            case CalculateButtonValue.num_5:
                PushStr("5");
                break;
            case CalculateButtonValue.num_6:
                PushStr("6");
                break;
            case CalculateButtonValue.num_7:
                PushStr("7");
                break;
            case CalculateButtonValue.num_8:
                PushStr("8");
                break;
            case CalculateButtonValue.num_9:
                PushStr("9");
                break;
            case CalculateButtonValue.point:
                PushPoint();
                break;
            case CalculateButtonValue.clear:
                InitCalculator();                    
                break;
            case CalculateButtonValue.backspace:
                BackSpace();
                break;
            case CalculateButtonValue.add:
                Addition();
                break;
            case CalculateButtonValue.sub:
                Subtraction();
                break;
            case CalculateButtonValue.mul:
                Multiplication();
                break;
            case CalculateButtonValue.div:
                Division();
                break;
            case CalculateButtonValue.result:
                GetResult();
                break;
            case CalculateButtonValue.sumit:
                Sumit();
                break;
            case CalculateButtonValue.close:
                Close();
                break;
        }
    }

    #region 计算按键主体函数           
    /// <summary>
    /// After "=", a digit starts a new expression; InitCalculator already clears pressedResult.
    /// </summary>
    private void PushStr(string str)
    {          
        if (pressedResult)
        {
            InitCalculator();     
            pressedResult = false;
        }
        isPressedOperator = false;
        isEmpty = false;
        inputText.text += str;
        input += str;
    }

    /// <summary>
    /// After "=", a point also starts over unless an operator has continued from the result. A
    /// point on an empty number is written as "0.", so "3+" then "." gives "3+0.".
    /// </summary>
    private void PushPoint()
    {        
        if (pressedResult && !successive)
        {
            InitCalculator();
            pressedResult = false;
        }
        
        if (usedPoint)
            return;
        usedPoint = true;
        isEmpty = false;

        if (input.Length > 0)
        {
            input += ".";
            inputText.text += ".";
        }
        else
        {
            input = "0.";
            inputText.text += "0.";
        }
    }

    /// <summary>
    /// After "=", the expression is replaced by the result and "+", e.g. "12.5+". The invariant
    /// culture keeps a dot separator, so OperatorResult can parse it back. Otherwise a second
    /// operator in a row is ignored, so "5+" then "×" stays "5+".
    /// </summary>
    private void Addition()
    {
        if (isEmpty)
        {
            return;
        }
        if (pressedResult)
        {
            inputText.text = result.ToString(CultureInfo.InvariantCulture) + "+";
            successive = true;
            pressedResult = false;
            isPressedOperator = true;
        }
        else
        {
            if (isPressedOperator)
            {
                return;
            }
            else
            {
                isPressedOperator = true;
                usedPoint = false;
                inputText.text += "+";
                input = "";
            }
        }
    }

    /// <summary>
    /// Same rules as Addition, with "-".
    /// </summary>
    private void Subtraction()
    {
        if (isEmpty)
        {
            return;
        }
        if (pressedResult)
        {
            inputText.text = this.result.ToString(CultureInfo.InvariantCulture) + "-";
            successive = true;
            pressedResult = false;
            isPressedOperator = true;
        }
        else
        {
            if (isPressedOperator)
            {
                return;
            }
            else
            {
                usedPoint = false;
                isPressedOperator = true;
                inputText.text += "-";
                input = "";
            }
        }

    }

    /// <summary>
    /// Same rules as Addition, with "×".
    /// </summary>
    private void Multiplication()
    {
        if (isEmpty)
        {
            return;
        }

        if (pressedResult)
        {
            inputText.text = this.result.ToString(CultureInfo.InvariantCulture) + "×";
            successive = true;
            pressedResult = false;
            isPressedOperator = true;
        }
        else
        {
            if (isPressedOperator)
            {
                return;
            }
            else
            {
                isPressedOperator = true;
                usedPoint = false;
                inputText.text += "×";
                input = "";
            }
        }

    }

    /// <summary>
    /// Same rules as Addition, with "÷".
    /// </summary>
    private void Division()
    {
        if (isEmpty)
        {
            return;
        }
        if (pressedResult)
        {
            inputText.text = this.result.ToString(CultureInfo.InvariantCulture) + "÷";
            successive = true;
            pressedResult = false;
            isPressedOperator = true;
        }
        else
        {
            if (isPressedOperator)
            {
                return;
            }
            else
            {
                isPressedOperator = true;
                usedPoint = false;
                inputText.text += "÷";
                input = "";
            }
        }
    }

    /// <summary>
    /// Pressing "=" again is ignored until the expression changes.
    /// </summary>
    private void GetResult()
    {
        if (isEmpty)
        {
            return;
        }
        if (pressedResult)
        {
            return;
        }
        pressedResult = true;
        usedPoint = false;
        successive = false;
        inputText.fontSize = FONT_SCALESIZE;
        resultText.fontSize = FONT_NORMALSIZE;
        result = OperatorResult();
        resultText.text = "=" + result;
        // An infinite or undefined result has no number to go on from, so operators are then
        // ignored as on an empty calculator.
        isEmpty = double.IsInfinity(result) || double.IsNaN(result);
    }

    /// <summary>
    /// The reversal is needed because ReversePolishNotation returns its stack top first. For
    /// "2+3×4" the postfix is 2 3 4 × +, which gives 12 and then 14. The first pop is the right
    /// operand, so "8÷2" gives 4 and not 0.25.
    /// </summary>
    private double OperatorResult()
    {
        List<string> infix = GetInfixExpression(inputText.text);
        Stack<double> stack = new Stack<double>();
        List<string> middleInfix = ReversePolishNotation(infix);
        middleInfix.Reverse();

        for (int i = 0; i < middleInfix.Count; i++)
        {
            string s_get = middleInfix[i];
            if (valueRe.IsMatch(s_get))
            {
                stack.Push(double.Parse(s_get, CultureInfo.InvariantCulture));
                continue;
            }
            double temp2 = stack.Pop();
            double temp1 = stack.Pop();
            double temp3 = 0;
            switch (s_get)
            {
                case "+":
                    temp3 = temp1 + temp2;
                    break;
                case "-":
                    temp3 = temp1 - temp2;
                    break;
                case "×":
                    temp3 = temp1 * temp2;
                    break;
                case "÷":
                    temp3 = temp1 / temp2;
                    break;
            }
            stack.Push(temp3);
        }
        // An empty expression, as on submit right after clear, is worth 0.
        return stack.Count > 0 ? stack.Pop() : 0;
    }

    /// <summary>
    /// Digits and points collect into a pending number, and each operator closes it, so "12+3"
    /// becomes "12", "+", "3".
    /// </summary>
    private List<string> GetInfixExpression(string inputText)
    {
        var chars = inputText.ToCharArray();
        List<string> list = new List<string>();
        string s = "";

        for (var i = 0; i < chars.Length; i++)  //字符串循环
        {
            string item = chars[i].ToString();  //当前字符
            // A minus at the very start is the sign of a negative result carried on after "=",
            // and an exponent's E with the sign after it belongs to a result shown in that form.
            if (valueRe.IsMatch(item.ToString()) || (i == 0 && item == "-") || item == "E" || (i > 0 && chars[i - 1] == 'E')) //当前c属于数字
            {
                s += item;
            }
            else if (operatorCharRe.IsMatch(item.ToString()))//当前c属于运算符
            {
                // An operator with nothing before it adds an empty token, which RemoveNull drops
                // later.
                list.Add(s);
                s = "";
                list.Add(item);
            }               
            // The last character closes the pending number.
            if (chars.Length != 0 && (i == (chars.Length - 1)) && s != "")
                 list.Add(s);
        }
        // A trailing operator is dropped, so "7+" evaluates as 7.
        if (list.Count > 0 && operatorCharRe.IsMatch(list[list.Count - 1]))
            list.RemoveAt(list.Count - 1);

        return list;
    }

    /// <summary>
    /// Uses a parenthesis-free shunting-yard. Before an operator is pushed, stacked operators of
    /// equal or higher priority move to the output, so equal priorities run left to right: "8-3-2"
    /// becomes 8 3 - 2 - and gives 3.
    /// </summary>
    private List<string> ReversePolishNotation(List<string> valueList)
    {
        List<string> removeEmpty = RemoveNull(valueList);
        var resultStack = new Stack<string>();
        var operatorStack = new Stack<string>();
        for (var i = 0; i < removeEmpty.Count; i++)
        {
            string item = removeEmpty[i];
            if (valueRe.IsMatch(item))
            {
                resultStack.Push(item);
            }
            else if (operatorStack.Count == 0)
            {
                operatorStack.Push(item);
            }else if(Priority(item) > Priority(operatorStack.Peek()))
            {
                operatorStack.Push(item);
            }
            else
            {
                while (operatorStack.Count > 0 && Priority(operatorStack.Peek()) >= Priority(item))
                {
                    resultStack.Push(operatorStack.Pop());
                }
                operatorStack.Push(item);
            }
            // After the last token, the remaining operators are flushed in stack order, so × comes
            // out before +.
            if(i == (removeEmpty.Count - 1))
            {
                while(operatorStack.Count>0)
                {
                    resultStack.Push(operatorStack.Pop());
                }
            }
        }

        return resultStack.ToList();

    }

    /// <summary>
    /// Any string that is not one of the four operators gets priority 0.
    /// </summary>
    private int Priority(string str)
    {
        int priority = 0;
        switch (str) 
        {
            case ("+"):
            case ("-"):
                priority = 1;
                break;
            case ("×"):
            case ("÷"):
                priority = 2;
                break;
        }
        return priority;
    }
    #endregion

    private void Close()
    {
        UIMgr.Instance.Close(nameof(CalculatorView));
    }
    /// <summary>
    /// Without a prior "=", the current text is evaluated here, so "4×2" followed by submit passes
    /// 8 without showing it.
    /// </summary>
    private void Sumit()
    {
        if (!pressedResult)
        {
            result = OperatorResult();
        }
        resultCallBack?.Invoke(result);
        Close();
    }

    /// <summary>
    /// 初始化输入框和结果框
    /// </summary>
    public void InitCalculator()
    {
        isEmpty = true;
        pressedResult = false;
        isPressedOperator = false;
        usedPoint = false;

        input = "";
        inputText.text = "";
        resultText.text = "";
        inputText.fontSize = FONT_NORMALSIZE;
        resultText.fontSize = FONT_NORMALSIZE;

    }

    /// <summary>
    /// 键盘按下退格键
    /// </summary>
    private void BackSpace()
    {
        var str = inputText.text;
        if (str.Length > 0)
        {
            string last = str[str.Length - 1].ToString();
            switch (last)
            {
                case "+":
                case "-":
                case "×":
                case "÷":
                    isPressedOperator = false; //去除连续运算符
                    break;
                case ".":  //去除所有小数点
                    usedPoint = false;
                    break;
            }
            inputText.text = str.Remove(str.Length - 1);  //去除最后的字符
            string[] datas = operatorCharRe.Split(inputText.text);
            if (datas.Length > 0)
            {
                this.input = datas[datas.Length - 1];
            }
            else
            {
                input = "";
            }
            usedPoint = input.Contains(".");
        }
        pressedResult = false;
        if (input == "")
        {
            isEmpty = true;
        }
        else
        {
            isEmpty = false;
        }
    }

    /// <summary>
    /// 用于删除集合中的空值
    /// </summary>
    /// <param name="list"></param>
    /// <returns></returns>
    private List<string> RemoveNull(List<string> list)
    {
        for (var i = 0; i < list.Count; i++)
        {
            if (list[i] == null || list[i] == "")
            {
                var indexFirst = i++;
                for (; i < list.Count; i++)
                { 
                    if (list[i] != null && list[i] != "")
                    {
                        list[indexFirst++] = list[i];
                    }
                }
                list.RemoveRange(indexFirst, list.Count - indexFirst);
                break;
            }
        }
        return list;
    }

}
