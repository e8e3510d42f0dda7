/*
 * Enumerates five parent kinds: controller, extension, file, robot and task.
 */
namespace CaoProv.TEC.TPCL
{
    /// <summary>
    /// 変数の親オブジェクトの種類
    /// </summary>
    public enum ParentObjectType
    {
        Controller,
        Extension,
        File,
        Robot,
        Task,
    }
}
