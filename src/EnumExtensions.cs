using System;

/// <summary>
/// 列挙型の拡張メソッドを格納するクラス
/// </summary>
public static class EnumExtensions
{
    /// <summary>
    /// Enumのビットフラグ判定
    /// </summary>
    public static bool HasFlag(this Enum self, Enum flag)
    {
        // 型チェック（NET 4のHasFlagメソッドも同様に行う）
        if (self.GetType() != flag.GetType())
        {
            throw new ArgumentException("flag の型が、現在のインスタンスの型と異なっています。");
        }

        // フラグ判定
        ulong selfNum = Convert.ToUInt64(self);         // 判定される側
        ulong flagNum = Convert.ToUInt64(flag);         // 判定する側

        // True only when every bit of flag is set; a zero flag is always true.
        return (selfNum & flagNum) == flagNum;          // ビットフラグが一致するか
    }
}
