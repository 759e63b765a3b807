/*
 * Adds nothing to SocialPlatform, so it keeps the base defaults: unavailable and never
 * authenticated.
 */
using UnityEngine;

public class GameCenter : SocialPlatform
{
}
