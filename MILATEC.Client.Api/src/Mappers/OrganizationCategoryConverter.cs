/*
 * AutoMapper converter from an integer code to OrganizationCategory.
 */
using AutoMapper;
using System;
using MILATEC.Client.Api.DataModels;
using ILS.Common;

namespace MILATEC.Client.Api.Mappers
{
    public class OrganizationCategoryConverter : ITypeConverter<int, OrganizationCategory>
    {
        public OrganizationCategory Convert(int source, OrganizationCategory destination, ResolutionContext context)
        {
            // Codes 1, 2 and 3 map to Customer, Internal and Partner; any other value, including 0
            // and negatives, falls through to Unknown, so this converter never throws.
            switch (source)
            {
                case 1:
                    return OrganizationCategory.Customer;
                case 2:
                    return OrganizationCategory.Internal;
                case 3:
                    return OrganizationCategory.Partner;
            }
            return OrganizationCategory.Unknown;
        }
    }
}
