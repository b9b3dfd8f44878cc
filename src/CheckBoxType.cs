/// <summary>
/// Three check states: selected (0), uncheck (1) and Part_of_the_selected (2). Every other member
/// is an alias with one of these values, so a switch cannot list an alias next to its target, and
/// ToString may return any of the names that share a value.
/// </summary>
public enum CheckBoxType
{
    selected,
    uncheck,
    Part_of_the_selected,

    // Other names the views use for the same three states.
    Selected = selected,
    select = selected,
    check = selected,
    choose = selected,
    on = selected,
    Open = selected,
    e_select = selected,
    e_Choose = selected,
    e_on = selected,
    e_open = selected,
    e_true = selected,
    e_box_select = selected,
    unselect = uncheck,
    unselected = uncheck,
    unchoose = uncheck,
    off = uncheck,
    Close = uncheck,
    Little = uncheck,
    e_none_select = uncheck,
    e_UnChoose = uncheck,
    e_off = uncheck,
    e_close = uncheck,
    e_false = uncheck,
    e_box_not_select = uncheck,
    e_box_not_all_select = Part_of_the_selected,
}
