/*
 * Value kinds numbered by position from 0, so INT is the default.
 */
namespace PrivoNo.Parameters
{
  public enum CloudParameterValueTypes
  {
    INT,
    DOUBLE,
    TEXT,
    BOOL
  }
}
