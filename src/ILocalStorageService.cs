/*
 * Reads and replaces the whole LocalStorage object in one step.
 */
namespace calsalia.com.client;

public interface ILocalStorageService {
    LocalStorage GetLocalStorage();
    void SetLocalStorage(LocalStorage localStorage);
}
