/*
 * Image kinds used by help pages: field, field item, field download and directory.
 */
namespace TDDrawUser
{
    public enum TDHelpImageType
    {
        Field, FieldItem, FieldDownload, Directory
    }
}
