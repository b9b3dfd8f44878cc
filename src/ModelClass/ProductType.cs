namespace ModelClass
{
    /// <summary>
    /// 产品类型: the values of SchemeDataType.type for edited models. -1 is the unset default; 7 a
    /// home model edit and 9 a wood door, as ModelConvertJson.ConvertModelEdit writes them.
    /// </summary>
    public enum ProductType
    {
        Unknown = -1,
        ModelEdit = 7,
        WoodDoor = 9,
    }
}
