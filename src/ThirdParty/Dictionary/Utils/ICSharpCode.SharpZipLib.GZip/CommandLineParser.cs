/*
 * Switch kinds recognised by the SevenZip command-line parser.
 */
namespace SevenZip.CommandLineParser
{
  public enum SwitchType
  {
    Simple,
    PostMinus,
    LimitedPostString,
    UnLimitedPostString,
    PostChar
  }
}
