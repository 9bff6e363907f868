/*
 * Plain field holder for a feed story. FacebookService.PublishToFeed reads it field by field.
 */
namespace Dalrovik.Platform.Facebook
{
    public class StoryParameters
    {
        public string m_name;
        public string m_caption;
        public string m_description;
        public string m_link;
        public string m_pictureUrl;
    }
}
