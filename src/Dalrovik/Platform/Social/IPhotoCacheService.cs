/*
 * Internal photo cache keyed by friend id, PhotoSize and provider id; it clears all or one
 * provider, checks provider ids, and refreshes or gets photos with a PhotoCacheResponseCode.
 */
using Dalrovik.Platform.Core;

namespace Dalrovik.Platform.Social
{
    internal interface IPhotoCacheService
    {
        void ClearCache();

        void ClearCache(string providerId);

        bool IsValidProvider(string providerId);

        ServiceResponse<PhotoCacheResponseCode> RefreshAllPhotos();

        ServiceResponse<PhotoCacheResponseCode> RefreshPhotosForProvider(string providerId);

        ServiceResponse<PhotoCacheResponseCode, Photo> RefreshPhoto(string friendId, PhotoSize size, string providerId);

        ServiceResponse<PhotoCacheResponseCode, Photo> GetPhoto(string friendId, PhotoSize size, string providerId);
    }
}
