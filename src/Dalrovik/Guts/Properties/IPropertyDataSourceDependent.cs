/*
 * Has no access modifier, so it is internal; one Invalidate method.
 */
namespace Dalrovik.Guts.Properties
{
    interface IPropertyDataSourceDependent
    {
        void Invalidate();
    }
}
