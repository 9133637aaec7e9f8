/*
 * Lists interface languages, with DEFAULT and SYSTEM as non-specific choices.
 */
namespace PEOfficeAddIn.Util.Install.Langs
{
  public enum MultiLangType
  {
    DEFAULT,
    ENG,
    CHS,
    NLD,
    FRA,
    DEU,
    ITA,
    JPN,
    PTG,
    ESP,
    RUS,
    KOR,
    SYSTEM,
  }
}
