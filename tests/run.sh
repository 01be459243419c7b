#!/usr/bin/env bash
# Tests of the Product Prepaid Setting page: the page served by start.sh on port 8090 from a copy of the site
# whose Web.config names a database of the tests' own (posatmm_test), filled with a small fixture by each test.
set -u
root=$(cd "$(dirname "$0")/.." && pwd)
site=$(mktemp -d)
cp -r "$root/src/beltarel3.5.0/POSATMMMenu/." "$site"
sed -i 's/Database=posatmm;/Database=posatmm_test;/' "$site/Web.config"
LC_ALL=C PORT=8090 SITE=$site "$root/start.sh" > "$site/start.log" 2>&1 || { cat "$site/start.log"; exit 1; }
url=http://127.0.0.1:8090/Preferences/SettingPrepaid.aspx

sql() { mysql posatmm_test -N -e "$1"; }
# The page's table without its cell styles, as one line.
table() { curl -s "$1" | sed -n 's/.*<div id="resultHTML">\(.*\)<\/div>.*/\1/p' | sed 's/ style="[^"]*"//g'; }
has() { grep -qF -- "$2" <<< "$1" || { echo "  expected: $2"; return 1; }; }
lacks() { ! grep -qF -- "$2" <<< "$1" || { echo "  not expected: $2"; return 1; }; }
same() { [ "$1" = "$2" ] || { echo "  expected: $2, got: $1"; return 1; }; }

empty_tables() {
    sql "DELETE FROM productprepaidsetting; DELETE FROM productprice; DELETE FROM products;
         DELETE FROM productdept; DELETE FROM productgroup; DELETE FROM productlevel;"
}
# Two prepaid products whose ProductOrdering runs against their ids, and one product without a setting.
fixture() {
    empty_tables
    sql "INSERT INTO productlevel VALUES (1, 'Food', 1);
         INSERT INTO productgroup VALUES (10, 1, 'Drinks', 1);
         INSERT INTO productdept VALUES (100, 10, 'Coffee', 1);
         INSERT INTO products VALUES (1, 100, 'P001', 'Latte', 2), (2, 100, 'P002', 'Mocha', 1), (3, 100, 'P003', 'Tea', 3);
         INSERT INTO productprice VALUES (1, 1234.5), (2, 80), (3, 50);
         INSERT INTO productprepaidsetting VALUES (1, 1500, 1, '2027-01-31', NULL, '2026-03-04 08:30:15'),
                                                  (2, 100, 0, NULL, 30, '2026-05-06 17:45:00');"
}
row() { # number id code name price prepaid icon expire days update
    local edit="SettingPrepaid_Edit.aspx?Action=Edit&ProductLevelID=1&ProductGroupID=10&ProductDeptID=100&ProductID=$2"
    echo -n "<tr><td>$1</td><td>$3</td><td>$4</td><td>Food</td><td>Drinks</td><td>Coffee</td><td><b>$5</b></td><td><b>$6</b></td>"
    echo -n "<td><img src=\"../images/$7\"></td><td>$8</td><td>$9</td><td>${10}</td><td><a href=\"$edit\">Edit</a>&nbsp;|&nbsp;"
    echo "<a href=\"SettingPrepaid.aspx?Action=Delete&ProductID=$2\" OnClick='return confirm(\"Do you want to delete?\");'>Delete</a></td></tr>"
}
mocha=$(row 1 2 P002 Mocha 80.00 100.00 crossbl.gif '' 30 '05/06/2026 17:45:00')
latte=$(row 2 1 P001 Latte 1,234.50 1,500.00 checkbl.gif 31/01/2027 '' '03/04/2026 08:30:15')

test_list_shows_prepaid_products_in_order() {
    fixture
    local page; page=$(table "$url")
    has "$page" "<th>Action</th></tr>$mocha$latte</table>" &&
    lacks "$page" "P003" &&
    curl -sf -o /dev/null "${url%/Preferences/*}/images/checkbl.gif" &&
    curl -sf -o /dev/null "${url%/Preferences/*}/images/crossbl.gif"
}

test_delete_removes_setting_and_alerts() {
    fixture
    has "$(curl -s "$url?Action=Delete&ProductID=1")" \
        "alert('Delete product prepaid success.');location.replace('SettingPrepaid.aspx');" &&
    same "$(sql "SELECT GROUP_CONCAT(ProductPrepaidID) FROM productprepaidsetting")" "2" &&
    has "$(table "$url")" "<th>Action</th></tr>$mocha</table>"
}

test_branches_empty_list_and_invalid_product_id() {
    local page
    empty_tables
    has "$(table "$url")" "<th>Action</th></tr><tr><td>-</td><td>-</td><td>-</td><td>-</td><td>-</td><td>-</td><td>NaN</td><td>NaN</td><td>-</td><td>-</td><td>-</td><td>-</td><td>-</td></tr></table>" &&
    fixture &&
    page=$(curl -s "$url?Action=Delete&ProductID=1x") &&
    has "$page" " - Delete product Prepaid Error : Invalid ProductID<br>" &&
    lacks "$page" "alert(" &&
    same "$(sql "SELECT COUNT(*) FROM productprepaidsetting")" "2"
}

passed=0; failed=0
for t in $(declare -F | awk '/ test_/ {print $3}'); do
    if $t; then passed=$((passed + 1)); echo "ok $t"; else failed=$((failed + 1)); echo "FAIL $t"; fi
done
cat "$root/.run/8090"/*.pid | xargs -r kill
rm -rf "$site"
echo "$passed passed, $failed failed"
[ "$failed" = 0 ]
