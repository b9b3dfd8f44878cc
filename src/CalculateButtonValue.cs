/// <summary>
/// 数字输入键下标
/// </summary>
public enum CalculateButtonValue
{
    /// <summary>
    /// num_0 to num_9 take the values 0 to 9, each equal to its digit.
    /// </summary>
    num_0,
    num_1,
    num_2,
    num_3,
    num_4,
    num_5,
    num_6,
    num_7,
    num_8,
    num_9,
    /// <summary>
    /// The non-digit keys follow, starting at 10.
    /// </summary>
    point,
    clear,
    backspace,
    add,
    sub,
    mul,
    div,
    result,
    sumit,
    close
}
