/*
 * Runs the game inside a try block; if building or running it throws, the stack trace is written
 * to a log file and a failure message is shown.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace kimigamitahikari3
{
/// <summary>
/// アプリケーションの起動クラス
/// </summary>
static class Program
{
  /// <summary>
  /// エントリポイント、起動に失敗した場合はログを出力して通知する
  /// </summary>
  static void Main(string[] args)
  {
    try {
      // The using block disposes the game once Run returns or throws.
      using (Game1 game = new Game1()) {
        game.Run();
      }
    } catch (Exception e) {
      // The relative path resolves against the current directory and replaces any earlier log.
      File.WriteAllText("run_err.log", e.StackTrace);
      MessageBox.Show("起動に失敗いたしました。\nDirectX、XNA Framework、.NET Freameworkなどがインストールされているか確認してください。");
    }
  }
}
}
