/*
 * Row kinds for a grouped job title list: a section header, or a row's position within its group.
 */
namespace GarteBex.Mobile
{
    public enum JobTitleRowType
    {
        SectionHeader,
        JobTitleCenter,
        JobTitleTop,
        JobTitleBottom,
        JobTitleSingle,
    }
}
