namespace BribeRo.Model.SelvoDor
{
    /// <summary>
    /// 门铃命令行中字段的种类；前五种按名称读取（名称:值，见 ParseKeys），其余以一个标识开头，标识见 JXDBellBusinessManager.KeyIdentifiers
    /// </summary>
    public enum KeyType
    {
        GuestKey,//客人卡
        ServerKey,//技师卡
        MinisterKey,//楼层长(部长)卡
        TechnicianKey,//钟种
        DeviceKey,//门铃消息
        ChangeRoom,//变房/技师号
        ReplaceService,//换入的技师
        OperationClockType,//上钟类型
        CPAEstimateNum,//加钟次数
        MalePAIChengZhong,//排钟男技师人数
        FemalePAIChengZhong,//排钟女技师人数
        AnyJiShiCount,//任意技师人数
        GoodsCount,//商品数量
        GoodsID,//商品编号
        CardQueryCCN,//查询的卡号
        CardQueryPCN//查询的卡密码
    }

    /// <summary>
    /// 门铃版本，与 PublicVariables.BellVsrsion 的整数值比较
    /// </summary>
    public enum EnumVersion
    {
        /// <summary>
        /// Members are compared by integer value, so renumbering one changes which bell version
        /// matches.
        /// </summary>
        V2 = 2,
        SmallHouse = 3,
        SelvoDor4 = 4,
        JD_UN_DELAY = 5
    }
}
