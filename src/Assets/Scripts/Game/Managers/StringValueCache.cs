using System.Collections.Generic;

using Newtonsoft.Json;

/// <summary>
/// Кэширование строковых значений для выбранных объектов
/// </summary>
public class StringValueCache<T>
{
    /// <summary>
    /// Кэш данных с которыми работаем
    /// </summary>
    private static Dictionary<T, string> cacheData = new Dictionary<T, string>();

    /// <summary>
    /// Получить строковое значение по объекту
    /// </summary>
    /// <param name="obj">Объект который нужно получить</param>
    /// <returns>Записанное в кеш строковое значение</returns>
    public static string GetStringValue(T obj)
    {
        // The cache is static per type T; ToString runs once per value, so later changes to its
        // text are not seen.
        string returnedStringValue;

        //Получили строковое значение объекта как определили при ето записи
        if (!cacheData.TryGetValue(obj, out returnedStringValue))
        {
            //Если ранее такое значение не определялись, то записываем и возращаем его
            returnedStringValue = obj.ToString();
            // A null obj throws in TryGetValue before reaching here.
            cacheData.Add(obj, returnedStringValue);
        }

        //Возращаем строковое значение
        return returnedStringValue;
    }
}
