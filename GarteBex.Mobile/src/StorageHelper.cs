using System;
using System.Globalization;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Splat;

namespace GarteBex.Mobile
{
    public static class StorageHelper
    {
        /// <summary>
        /// Resolved in the static initializer, so the ILogManager must be registered before
        /// StorageHelper is first used.
        /// </summary>
        static readonly IFullLogger logger = Locator.Current.GetService<ILogManager>().GetLogger(typeof(StorageHelper));

        // GET
        /// <summary>
        /// Get Guid value from storage.
        /// First fetch from SecureStorage. When unavailable, use fallback to Preferences
        /// </summary>
        /// <param name="key"></param>
        /// <param name="default">Optional default value. Default: Guid.Empty</param>
        /// <returns></returns>
        public static async Task<Guid> GetGuidFromStorage(string key, Guid @default = default)
        {
            // The finally block runs even when SecureStorage throws. The exception is logged and
            // the fallback value is used.
            string value = null;
            try
            {
                value = await SecureStorage.GetAsync(key);
            }
            catch (Exception e)
            {
                logger.Error($"Could not GET Guid with key: {key} from 'SecureStorage', using 'Preferences' instead", e);
            }
            finally
            {
                if (value == null)
                {
                    // The Preferences default is the caller's default, so a key missing from both
                    // stores yields @default.
                    value = Preferences.Get(key, @default.ToString());
                }
            }

            // TryParse sets result to Guid.Empty on failure, so unparsable text returns
            // Guid.Empty, not @default.
            Guid result = @default;
            Guid.TryParse(value, out result);
            return result;
        }

        /// <summary>
        /// Get int value from storage.
        /// First fetch from SecureStorage. When unavailable, use fallback to Preferences
        /// </summary>
        /// <param name="key"></param>
        /// <param name="default">Optional default value. Default: 0</param>
        /// <returns></returns>
        public static async Task<int> GetIntFromStorage(string key, int @default = 0)
        {
            int value = @default;
            bool found = false;
            try
            {
                // A failed parse leaves found false, so a missing key falls through to Preferences.
                found = int.TryParse(await SecureStorage.GetAsync(key), out value);
            }
            catch (Exception e)
            {
                logger.Error($"Could not GET int with key: {key} from 'SecureStorage', using 'Preferences' instead", e);
            }
            finally
            {
                // Only a missing or unparsable value triggers the fallback, which returns
                // @default when the key is absent there.
                if (!found)
                {
                    value = Preferences.Get(key, @default);
                }
            }

            return value;
        }

        /// <summary>
        /// Get long value from storage.
        /// First fetch from SecureStorage. When unavailable, use fallback to Preferences
        /// </summary>
        /// <param name="key"></param>
        /// <param name="default">Optional default value. Default: 0</param>
        /// <returns></returns>
        public static async Task<long> GetLongFromStorage(string key, long @default = 0)
        {
            long value = @default;
            bool found = false;
            try
            {
                found = long.TryParse(await SecureStorage.GetAsync(key), out value);
            }
            catch (Exception e)
            {
                logger.Error($"Could not GET long with key: {key} from 'SecureStorage', using 'Preferences' instead", e);
            }
            finally
            {
                // Same rule as the int version: only a missing or unparsable value falls back to
                // Preferences.
                if (!found)
                {
                    value = Preferences.Get(key, @default);
                }
            }

            return value;
        }

        /// <summary>
        /// Get decimal value from storage.
        /// First fetch from SecureStorage. When unavailable, use fallback to Preferences
        /// </summary>
        /// <param name="key"></param>
        /// <param name="default">Optional default value. Default: 0</param>
        /// <returns></returns>
        public static async Task<decimal?> GetDecimalFromStorage(string key, decimal @default = 0)
        {
            string value = null;
            try
            {
                value = await SecureStorage.GetAsync(key);
            }
            catch (Exception e)
            {
                logger.Error($"Could not GET decimal with key: {key} from 'SecureStorage', using 'Preferences' instead", e);
            }
            finally
            {
                if (value == null)
                {
                    // An empty fallback makes a key missing from both stores return @default.
                    value = Preferences.Get(key, "");
                }
            }

            if (!string.IsNullOrEmpty(value))
            {
                decimal result = @default;
                // Parses with the invariant culture, matching the text the setters write. A failed
                // parse gives 0.
                decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out result);
                return result;
            }

            return @default;
        }

        /// <summary>
        /// Get string value from storage.
        /// First fetch from SecureStorage. When unavailable, use fallback to Preferences
        /// </summary>
        /// <param name="key"></param>
        /// <param name="default">Optional default value. Default: ""</param>
        /// <returns></returns>
        public static async Task<string> GetStringFromStorage(string key, string @default = "")
        {
            string value = null;
            try
            {
                value = await SecureStorage.GetAsync(key);
            }
            catch (Exception e)
            {
                logger.Error($"Could not GET string with key: {key} from 'SecureStorage', using 'Preferences' instead", e);
            }
            finally
            {
                if (value == null)
                {
                    value = Preferences.Get(key, @default);
                }
            }

            // Can be null only if the key is missing from both stores and @default is null.
            return value;
        }

        /// <summary>
        /// Get boolean value from storage.
        /// First fetch from SecureStorage. When unavailable, use fallback to Preferences
        /// </summary>
        /// <param name="key"></param>
        /// <param name="default">Optional default value. Default: false</param>
        /// <returns></returns>
        public static async Task<bool> GetBooleanFromStorage(string key, bool @default = false)
        {
            string value = null;
            try
            {
                value = await SecureStorage.GetAsync(key);
            }
            catch (Exception e)
            {
                logger.Error($"Could not GET boolean with key: {key} from 'SecureStorage', using 'Preferences' instead", e);
            }
            finally
            {
                if (value == null)
                {
                    value = Preferences.Get(key, "");
                }
            }

            // A missing key or an empty value returns @default, and unparsable text returns false.
            if (!string.IsNullOrEmpty(value))
            {
                bool.TryParse(value, out var result);
                return result;
            }

            return @default;
        }

        // SET
        /// <summary>
        /// Set Guid value to storage.
        /// First store in SecureStorage. When unavailable, store in Preferences
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static async Task SetGuidInStorage(string key, Guid value)
        {
            // Any failure to write to SecureStorage silently falls back to Preferences, with
            // nothing logged.
            try
            {
                await SecureStorage.SetAsync(key, value.ToString());
            }
            catch (Exception)
            {
                Preferences.Set(key, value.ToString());
            }
        }
        
        /// <summary>
        /// Set int value to storage.
        /// First store in SecureStorage. When unavailable, store in Preferences
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static async Task SetIntInStorage(string key, int value)
        {
            try
            {
                await SecureStorage.SetAsync(key, value.ToString());
            }
            catch (Exception e)
            {
                logger.Error($"Could not SET int with key: {key} from 'SecureStorage', using 'Preferences' instead", e);
                // Stored as a native int, while the getter's fallback reads Preferences with an
                // int default.
                Preferences.Set(key, value);
            }
        }
        
        /// <summary>
        /// Set Long value to storage.
        /// First store in SecureStorage. When unavailable, store in Preferences
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static async Task SetLongInStorage(string key, long value)
        {
            try
            {
                await SecureStorage.SetAsync(key, value.ToString());
            }
            catch (Exception e)
            {
                logger.Error($"Could not SET long with key: {key} from 'SecureStorage', using 'Preferences' instead", e);
                Preferences.Set(key, value);
            }
        }
        
        /// <summary>
        /// Set decimal value to storage.
        /// First store in SecureStorage. When unavailable, store in Preferences
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static async Task SetDecimalInStorage(string key, decimal value)
        {
            try
            {
                // Invariant culture keeps "." as the decimal separator in stored text.
                await SecureStorage.SetAsync(key, value.ToString(CultureInfo.InvariantCulture));
            }
            catch (Exception e)
            {
                logger.Error($"Could not SET decimal with key: {key} from 'SecureStorage', using 'Preferences' instead", e);
                Preferences.Set(key, value.ToString(CultureInfo.InvariantCulture));
            }
        }
        
        /// <summary>
        /// Set string value to storage.
        /// First store in SecureStorage. When unavailable, store in Preferences
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static async Task SetStringInStorage(string key, string value)
        {
            try
            {
                await SecureStorage.SetAsync(key, value);
            }
            catch (Exception e)
            {
                logger.Error($"Could not SET string with key: {key} from 'SecureStorage', using 'Preferences' instead", e);
                Preferences.Set(key, value);
            }
        }
        
        /// <summary>
        /// Set boolean value to storage.
        /// First store in SecureStorage. When unavailable, store in Preferences
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static async Task SetBooleanInStorage(string key, bool value)
        {
            try
            {
                await SecureStorage.SetAsync(key, value.ToString());
            }
            catch (Exception e)
            {
                logger.Error($"Could not SET boolean with key: {key} from 'SecureStorage', using 'Preferences' instead", e);
                // Stored as "True" or "False", which bool.TryParse accepts.
                Preferences.Set(key, value.ToString());
            }
        }
    }
}
