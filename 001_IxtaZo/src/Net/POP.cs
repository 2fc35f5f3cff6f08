namespace IxtaZo.Net
{
    /// <summary>
    /// POP 相关的业务方法
    /// </summary>
    public class POP
    {

    }
}
