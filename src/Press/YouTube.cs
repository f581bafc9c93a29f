/*
 * Extracts an 11-character YouTube video id, and an optional start time, from a string that may be
 * a bare id, an id followed by "?start=", or a URL. TryGetYoutubeVideoId tries each form in a
 * fixed order and returns on the first match. A candidate counts as an id only if it is exactly 11
 * characters long with no spaces.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace calsalia.com.client.Press
{
    public static class YouTube
    {
        private const int VideoIdLength = 11;

        public static bool TryGetYoutubeVideoId(this string source, [NotNullWhen(true)] out string? videoId)
        {
            if (source.IsVideoIdValid())
            {
                videoId = source;
                return true;
            }

            // An input like "abcdefghijk?start=30" is split on the marker so that the part before
            // it can be checked as a bare id.
            if (source.Contains("?start="))
            {
                string tempId = source.Split("?start=")[0];
                if (tempId.IsVideoIdValid())
                {
                    videoId = tempId;
                    return true;
                }
            }

            if (source.TryGetVideoIdAfterString("?v=", out videoId))
                return true;
            if (source.TryGetVideoIdAfterString("&v=", out videoId))
                return true;
            if (source.TryGetVideoIdAfterString("/v=", out videoId))
                return true;
            
            // For path-style URLs, only the first 11 characters of the final segment are taken, so
            // "abcdefghijk?x=1" yields "abcdefghijk".
            if (source.Contains("/"))
            {
                string lastSegment = source.Split("/").Last();
                if (lastSegment.Length < VideoIdLength)
                    return false;
                string tempId = lastSegment.Substring(0, VideoIdLength);
                if (tempId.IsVideoIdValid())
                {
                    videoId = tempId;
                    return true;
                }
            }

            return false;
        }

        private static bool IsVideoIdValid(this string videoId)
        {
            return videoId.Length == VideoIdLength && !videoId.Contains(' ');
        }

        private static bool TryGetVideoIdAfterString(this string url, string marker, 
            [NotNullWhen(true)] out string? result)
        {
            result = null;
            
            if (url.Contains(marker))
            {
                int endOfId = url.GetIndexOfWordsEnd(marker);
                // Stops Substring from reading past the end when fewer than 11 characters follow
                // the marker.
                if (endOfId + VideoIdLength > url.Length)
                    return false;
                result = url.Substring(endOfId, VideoIdLength);
                if (result.IsVideoIdValid())
                    return true;
            }

            return false;
        }
        public static bool TryGetYoutubeStartTime(this string source, out int startTime)
        {
            startTime = 0;
            if (source.Contains("?start="))
            {
                int startIndex = source.GetIndexOfWordsEnd("?start=");
                // The start time is parsed from the text that follows the marker.
                startTime = source.Substring(startIndex).ToFluentParser().ReadNextInt();
                return true;
            }

            return false;
        }
    }
}
